using UnityEngine;

public class UIBigWheelInf : BaseUI {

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
