/*
 * Projectile data built directly on the base item data, so it has no block costs; behavior flags
 * are tested bit by bit.
 */
using UnityEngine;
public class ProjectileData : ItemDataAbstract 
{
    public ProjectileBehavior bahavior_flag;

    public ProjectileData()
    {

    }

    public bool HasBehaviorFlag(ProjectileBehavior flag)
    {
        return (this.bahavior_flag & flag) == flag;
    }

    public override string GetItemType() {

        return ProjectileDictionary.GetDictionaryType();
    }
}
