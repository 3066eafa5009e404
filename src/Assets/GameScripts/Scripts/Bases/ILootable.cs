/// <summary>
/// Lootable thing: whether it is a container, and its loot.
/// </summary>
public interface ILootable {
    bool IsContainer { get; }
    Loot LootInfo { get; }
}
