/// <summary>
/// Cheat whose Run adds the fixed credit amount given to its constructor to the player controller
/// from SaveManager.
/// </summary>
public class AddCreditCheat : CheatAbstract {
    private int amount;

    public AddCreditCheat(CheatIndex ID, string code, int amount) : base(ID, code) {
        this.amount = amount;
    }

    public override void Run() {
        PlayerController p = SaveManager.PlayerController();
        p.AddCredit(amount);
    }
}
