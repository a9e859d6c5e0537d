/*
 * Init fills each slot with a QTE sprite and shows it; the QTEButton must end up as each slot's
 * first child, as AllPause and AllResume reach it by GetChild(0).
 */
using UnityEngine;

/// <summary>
/// QTE按钮的集合
/// </summary>
public class QTEButtonList : MonoBehaviour 
{	
	public GameObject[] qteButton;
	
	public int hideButtonCount = 0;
	
	public int kickButton = 0;
	
	private float curTime = 0.0f;
	public float buttonDelayTime = 0.0f;
	public float hideTime;
	
	public void Init()
	{
		for(int i = 0; i < qteButton.Length; i++)
		{
			GameObject qte = (GameObject)Instantiate(QTE.instance.QTESprite);
			
			qte.transform.parent = qteButton[i].transform;
			
			qte.transform.localScale = Vector3.one;
			qte.transform.localPosition = Vector3.zero;
			qte.transform.localRotation = Quaternion.Euler(Vector3.zero);
			
			qteButton[i].SetActive(true);
		}
	}
	
	void OnEnable()
	{
		kickButton = 0;
		curTime = 0.0f;
	}	
	
	void Update()
	{
		if(GameManager.gameState != GameState.RUN)
			return;
		
		// Counts only RUN time since enabling and hides the whole list after hideTime; OnEnable
		// zeroes this timer and the kick count for reuse.
		if(curTime >= hideTime)
		{
			gameObject.SetActive(false);
		}
		
		curTime += Time.deltaTime;
	}
	
	public void AllPause()
	{
		for(int i = 0; i < qteButton.Length; i++)
		{
			qteButton[i].transform.GetChild(0).GetComponent<QTEButton>().AllPause();
		}
	}
	
	public void AllResume()
	{
		for(int i = 0; i < qteButton.Length; i++)
		{
			qteButton[i].transform.GetChild(0).GetComponent<QTEButton>().AllResume();
		}
	}
}
