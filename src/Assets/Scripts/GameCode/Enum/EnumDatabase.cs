/*
 * Shared enumerations for the Game namespace. They cover dialogue ids and kinds, item stat
 * categories, the events that relic effects react to, attack outcomes, enemy categories and status
 * effects.
 */
namespace Game
{
    /// <summary>
    /// Values are numbered implicitly in declaration order, so inserting a member renumbers every
    /// member after it.
    /// </summary>
    public enum DialogueId
    {
        Start,
        FirstFight,
        S1,
        S2,
        S3,
        S4,
        S5,
        S6,
        S7,
        S8,
        S9,
        S10,
        L1,
        L2,
        L3,
        L4,
        L5,
        S11,
        S12,
        S13,
        S14,
        S15,
        S16,
        S17,
        S18,
        S19

    }

    public enum DialogueType
    {
        Start,
        Shop,
        Restart,
        Fight,
        Luck
    }

    public enum ItemDataType
    {
        Attack,        // Attack modifier
        Life,          // Life Modifier
        Special        // Effet
    }

    /// <summary>
    /// Passed with a scene to PlayerRelicManager.ActiveRelics, where each relic effect's CanActive
    /// decides whether the event fires it.
    /// </summary>
    public enum GameEvent
    {
        Enter,
        StartFight,
        PlayerAttack,
        PlayerPotion,
        MobAttack,
        MobDeath,
        ChestOpen,
        LootItem,
        LootRelic,
        GoldReceive,
        UpdateLifeBar,
        ChangeSword,
        Refuse,
        Parrot,
        Sort
    }

    public enum AttackType
    {
        Damage,
        Heal,
        Blocked,
    }

    public enum EnemyType
    {
        All,
        Invoker,
        Invocation,
        Boss
    }

    public enum Effect
    {
        Blind,
    }
}
