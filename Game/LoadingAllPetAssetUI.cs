/*
 * Shows pet asset download progress as a sprite fill, counting finished pets plus the fraction of
 * the current download; closing opens the cancel-load warning at depth 1000.
 */
using UnityEngine;

public class LoadingAllPetAssetUI : MonoBehaviour
{
	public static string Name = "LoadingPetAssetPanel";
	public UISprite loadingProgress;
	private int loadingIndex = 0;
	private int loadingCount = 0;
	public bool isBigger;//是否展开全部
	public bool isSmaller;//是否缩小

	private PetModelManager pmr;

	void OnEnable()
	{
		pmr = PetModelManager.SharedPetModelManager();
		loadingCount = PetManager.SharedPetManager().PetCount;
		loadingIndex = 0;
		loadingProgress.fillAmount = 0.0f;
	}
	
	
	void Update()
	{
		loadingIndex = pmr.GetLoadIndex();
		// Example: index 2 of 4 pets with the current download at 0.5 gives (2 + 0.5) / 4 = 0.625.
		loadingProgress.fillAmount = (loadingIndex + PetModelManager.SharedPetModelManager().m_PetAssetFromWWW.progress) * 1f / loadingCount;
	}


	public void OnClose()
	{
		UIManager.instance.ShowPanel(CancelLoadPetWarningUI.Name, 1000);
	}
}
