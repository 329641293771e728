/*
 * Exercises the SimpleJSON parser and writer. It covers escapes and number forms, the trailing
 * comma the ship editor writes, and nodes that compare equal to null until written. It also checks
 * the text and binary outputs.
 */
using System.IO;
using SimpleJSON;
using Xunit;

public class JsonTests
{
    [Fact]
    public void ParsesObjectsArraysNumbersAndStrings()
    {
        JSONNode n = JSON.Parse("{\"name\": \"Ship \\\"A\\\" \\u00e9\", \"gridSize\": 5, \"scale\": -1.5e1, \"ok\": true, \"list\": [1, {\"k\": \"v\"}]}");

        Assert.Equal("Ship \"A\" \u00e9", n["name"].Value);
        Assert.Equal(5, n["gridSize"].AsInt);
        Assert.Equal(-15f, n["scale"].AsFloat);
        // A boolean is kept as its text, so Value gives "true".
        Assert.Equal("true", n["ok"].Value);
        Assert.Equal(2, n["list"].Count);
        Assert.Equal(1, n["list"][0].AsInt);
        Assert.Equal("v", n["list"][1]["k"].Value);
        Assert.IsType<JSONClass>(n["list"].AsArray[1].AsObject);
    }

    [Fact]
    public void ParsesTheEditorsTrailingCommaAndRejectsBrokenText()
    {
        // The ship editor writes a comma before the closing brace.
        JSONNode ship = JSON.Parse("{\"name\":\"a\",\"gridSize\":\"3\",}");
        // The grid size is a quoted string, and AsInt still converts it to 3.
        Assert.Equal(3, ship["gridSize"].AsInt);

        // Broken or empty text gives null rather than throwing.
        Assert.Null(JSON.Parse("{\"a\": [1, 2}"));
        Assert.Null(JSON.Parse(""));
    }

    [Fact]
    public void MissingEntriesEqualNullUntilWrittenThenAttach()
    {
        JSONNode root = JSON.Parse("{\"a\": 1}");
        JSONNode missing = root["nope"];

        // The missing node compares equal to null, yet AsInt works on it. Reading it does not
        // attach it, so the count stays 1.
        Assert.True(missing == null);
        Assert.Equal(0, missing.AsInt);
        Assert.Equal(1, root.Count);

        // Writing through two missing levels attaches both, raising the count to 2.
        root["x"]["y"] = "z";
        Assert.Equal(2, root.Count);
        Assert.Equal("z", root["x"]["y"].Value);

        JSONNode list = new JSONClass();
        // An int index on a missing entry creates that entry as an array.
        list["items"][0] = "first";
        Assert.IsType<JSONArray>(list["items"]);
        Assert.Equal("first", list["items"][0].Value);
    }

    [Fact]
    public void WritesTextAndBinaryForms()
    {
        JSONNode n = JSON.Parse("{\"k\": [\"v\", \"w\"]}");

        // Spacing around the colons is normalised, so the comparison does not depend on how the
        // writer spaces them.
        Assert.Equal("{\"k\":[ \"v\", \"w\" ]}", n.ToString().Replace(" : ", ":").Replace("\"k\" :", "\"k\":"));
        // The compact form parses back to the same tree.
        Assert.Equal(n.ToString(), JSON.Parse(n.ToString("")).ToString());

        MemoryStream stream = new MemoryStream();
        n.Serialize(new BinaryWriter(stream));
        BinaryReader r = new BinaryReader(new MemoryStream(stream.ToArray()));
        // The binary form is a tag byte, then a member count, then each key string. Here that is
        // followed by an array tag, a count of 2 and a value tag before "v".
        Assert.Equal((byte)JSONBinaryTag.Class, r.ReadByte());
        Assert.Equal(1, r.ReadInt32());
        Assert.Equal("k", r.ReadString());
        Assert.Equal((byte)JSONBinaryTag.Array, r.ReadByte());
        Assert.Equal(2, r.ReadInt32());
        Assert.Equal((byte)JSONBinaryTag.Value, r.ReadByte());
        Assert.Equal("v", r.ReadString());
    }
}
