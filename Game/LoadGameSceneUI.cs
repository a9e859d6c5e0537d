/*
 * Drives a loading bar: on enable it resets progress, hides the map and shows one random tip among
 * the first three labels, so at least three are needed; each frame the bar shows the larger of a
 * fake timer and the real load progress.
 */
using UnityEngine;

public class LoadGameSceneUI : MonoBehaviour
{
	public UISlider  progressBar;
	public Transform particle;
	public UILabel[] tipLabels;

	void OnEnable()
	{
		PlayerUtils.Save("game_layer_free_privilege_" + GameDataManager.getVali(G_DataType.I_GuideIndex, false), (int)0);
		SetProgress( 0.0f );
		
		if(UIMapManager.instance != null)
			UIMapManager.instance.Hide( false );
		progress = targetProgress = 0;
		for(int i = 0; i < tipLabels.Length; ++i)
			tipLabels[i].gameObject.SetActive(false);
		int tip = UnityEngine.Random.Range(0, 3);
		tipLabels[tip].gameObject.SetActive(true);
	}
	private float uptime;
	void Start()
	{
		uptime = 0f;
	}
	private float targetProgress, progress;
	void Update()
	{
		// uptime rises 0.1 per second and stops once past 0.8 (about 8 s), so the bar keeps moving
		// while the real load reports little.
		targetProgress = Mathf.Clamp01( Mathf.Max( uptime, LTUIInterface.instance.GetLevelLoadProgress() ) );
		if( uptime < 0.8f )
			uptime += Time.deltaTime * 0.1f;
		progress = targetProgress;
		SetProgress( progress );
	}
	
	void OnDisable()
	{
		progressBar.value = 1f;
	}
	
	public void SetProgress( float p )
	{
		progressBar.value = p;
		// Each call moves the particle a fraction p of its remaining distance to x = 305, so it
		// closes in on 305 without passing it while p ≤ 1.
		if(particle.localPosition.x < 305)
			particle.localPosition = new Vector3( particle.localPosition.x + p * (305 - particle.localPosition.x), particle.localPosition.y, particle.localPosition.z );
	}
}
