using UnityEngine;

/// <summary>
/// The prize wheel view the manager holds (mInf); the wheel panel is one. OpenShop, from the
/// interface copy in UIBigWheelInf.Interface.cs, opens the shop for an item the player lacks.
/// </summary>
public abstract class UIBigWheelInf : BaseUI {

	public abstract void OpenShop(int itemId);

	void OnDestroy()
	{
		// Clear the link so the manager does not keep a destroyed view.
		UIBigWheelManager.instance.mInf = null;

	}
	void Awake()
	{
		// Needs UIBigWheelManager.instance to be set already, or this throws.
		UIBigWheelManager.instance.RegisterInf(this);
	}

}
