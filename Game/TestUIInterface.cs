/// <summary>
/// The UIInterface LTUIInterface starts with, before the runner's ProjectControl installs its own
/// (SetUIInterface): the runner's interface, so the screens reach the same runner either way.
/// </summary>
public class TestUIInterface : RowingUIGameInterface
{
}
