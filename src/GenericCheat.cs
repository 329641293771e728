/// <summary>
/// Cheat that carries only an ID and a code, with a Run that does nothing.
/// </summary>
public class GenericCheat : CheatAbstract {
    public GenericCheat(CheatIndex ID, string code) : base(ID, code) {
    }

    public override void Run() {
    }
}
