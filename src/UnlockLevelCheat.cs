/// <summary>
/// Looks up the factory's LevelDictionary and returns without effect if none exists. Otherwise it
/// unlocks each non-null entry at indices 0 to ItemCount minus one as a level, casting every entry
/// to LevelData.
/// </summary>
public class UnlockLevelCheat : CheatAbstract {
    public UnlockLevelCheat(CheatIndex ID, string code) : base(ID, code) {
    }

    public override void Run() {
        LevelDictionary dictionary = (LevelDictionary)ItemFactory.Instance.FindDictionary<LevelDictionary>();

        if (dictionary == null) {
            return;
        }

        PlayerController p = SaveManager.PlayerController();

        int iterations = dictionary.ItemCount();
        for(int i = 0; i < iterations; i++) {
            ItemDataInterface data = dictionary.Find(i);
            if (null == data) {
                continue;
            }

            p.UnlockLevel((LevelData) data);
        }
    }
}
