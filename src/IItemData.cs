/// <summary>
/// Item data contract exposing a read-only integer itemId, unlike IItem's string Id.
/// </summary>
public interface IItemData
{
    int itemId { get; }
}
