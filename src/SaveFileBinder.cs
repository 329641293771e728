using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

/*
 * Binds the types a save file names when it is read: the game's own types and the lists of them
 * (or of strings) that its saves hold. Any other type is refused before it is made.
 */
public class SaveFileBinder : SerializationBinder
{
  public override Type BindToType(string assemblyName, string typeName) {
    Type type = Type.GetType(typeName + ", " + assemblyName, Resolve, null, false);

    if(null == type || !IsAllowed(type)) {
      throw new SerializationException("Type not allowed in a save file: " + typeName + ", " + assemblyName);
    }

    return type;
  }

  private static Assembly Resolve(AssemblyName name) {
    if(name.Name == typeof(SaveFileBinder).Assembly.GetName().Name) {
      return typeof(SaveFileBinder).Assembly;
    }

    return name.Name == "mscorlib" ? typeof(List<>).Assembly : null;
  }

  private static bool IsAllowed(Type type) {
    if(type.IsGenericType) {
      return type.GetGenericTypeDefinition() == typeof(List<>) && IsAllowed(type.GetGenericArguments()[0]);
    }

    return type == typeof(string) || type.Assembly == typeof(SaveFileBinder).Assembly;
  }
}
