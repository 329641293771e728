/// <summary>
/// Unlocks for the player every non-null item found by index, from 0 to ItemCount minus one, in
/// each item factory dictionary. Dictionaries that are LevelDictionary instances are skipped
/// entirely.
/// </summary>
public class UnlockBlockCheat : CheatAbstract {
    public UnlockBlockCheat(CheatIndex ID, string code) : base(ID, code) {
    }

    public override void Run() {
        PlayerController p = SaveManager.PlayerController();
        foreach (var dictionary in ItemFactory.Instance.dictionaries) {
            int iterations = dictionary.ItemCount();

            if (dictionary is LevelDictionary) {
                continue;
            }

            for (int i = 0; i < iterations; i++) {
                ItemDataInterface item = dictionary.Find(i);
                if (null == item) {
                    continue;
                }

                p.UnlockItem(item);
            }
        }
    }


}
