/// <summary>
/// Fixed depths for UIManager.ShowPanel(name, layer): the value is the panel's depth (see
/// UIManager). Normal is the base layer of full-screen panels.
/// </summary>
public enum PanelLayer
{
	Normal = 0,
}
