/// <summary>
/// Menu whose optional buttons can be hidden through HideButtons.
/// </summary>
public interface IMenuWithOptionalButtons {
    void HideButtons();
}
