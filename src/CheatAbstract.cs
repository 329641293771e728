/// <summary>
/// Base for cheats that stores an ID and a code, matches a candidate by exact, case-sensitive
/// string equality, and leaves Run to subclasses.
/// </summary>
public abstract class CheatAbstract : CheatInterface {
    private CheatIndex ID;
    private string code;

    public abstract void Run();

    public CheatAbstract(CheatIndex ID, string code) {
        this.ID = ID;
        this.code = code;
    }

    public bool CompareCode(string code) {
        return code == this.code;
    }

    public string GetCode() {
        return code;
    }

    public CheatIndex GetID() {
        return ID;
    }
}
