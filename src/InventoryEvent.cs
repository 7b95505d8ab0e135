/// <summary>
/// Struct pairing an EventTypes change kind with an InventoryItemType; it is copied on assignment.
/// </summary>
public struct InventoryEvent
{
    public enum EventTypes
    {
        AddItem,
        RemoveItem,
        MoveItem,
        ChangeCurrency,
        AddBooster
    }

    public EventTypes EventType;
    public GameEngine.InventorySystem.InventoryItemType ItemType;
}
