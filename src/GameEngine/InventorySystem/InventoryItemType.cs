namespace GameEngine.InventorySystem
{
    /// <summary>
    /// The kind of item an InventoryEvent is about. No item kinds are in use yet.
    /// </summary>
    public enum InventoryItemType
    {
    }
}
