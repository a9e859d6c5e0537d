/*
 * Fills the boss-progress slider as NPC batches advance. SetCurValue must run first: it reads the
 * batch count, places tick marks and enables Update, which each RUN frame raises the slider by
 * addValue per second toward the fraction of batches reached.
 */
using UnityEngine;

public class BathNum : MonoBehaviour 
{
	public static BathNum instance;
	
	public UISlider bossSlider;
	public UISprite curBathSprite;
	public UISprite attBathSprite;
	
	private float curBathSpriteHeight;
	
	public float addValue;
	public int curBathNum;
	public int attBathNum;
	
	private int lastBathNum;
	
	private bool isInit = false;
	
	public TweenPosition twp;
	
	public GameObject ruleSkick;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		attBathNum = 1;
		curBathNum = 0;
		
		isInit = false;
		
		curBathSpriteHeight = curBathSprite.height;
	}
	
	public void SetCurValue()
	{
		attBathNum = NpcManager.instance.curNpcBathManagerObj.GetComponent<NpcBathManager>().npcGenBatch.Length;
		
		for(int i = 1; i < attBathNum; i++)
		{
			GameObject ruleObj = Instantiate(ruleSkick) as GameObject;
			ruleObj.transform.parent = attBathSprite.transform;
			ruleObj.transform.localScale = Vector3.one;
			// Tick spacing uses integer math: width 300 and 4 batches put ticks at 75, 150 and
			// 225.
			ruleObj.transform.localPosition = Vector3.zero + Vector3.right * (curBathSprite.width/attBathNum * i);
		}
		
		curBathNum = NpcManager.instance.curNpcGenBath.bathNum;
		lastBathNum = 0;
		
		twp.PlayForward();
		
		isInit = true;
		
	}
	
	void Update()
	{
		if(GameManager.gameState != GameState.RUN)
			return;
		
		if(!isInit)
			return;
		
		curBathNum = NpcManager.instance.curNpcGenBath.bathNum;
		
		if(curBathNum > lastBathNum)
		{
			
			// With 2 of 4 batches the target is 0.5; the step that would reach it snaps there
			// instead and stores the batch, so growth waits for the next one.
			if(bossSlider.value + addValue * Time.deltaTime < (float)curBathNum / attBathNum)
			{
				bossSlider.value += addValue * Time.deltaTime;
			}
			else
			{
				bossSlider.value = (float)curBathNum / attBathNum;
				lastBathNum = curBathNum;
			}
			
		}
		
	}
	
}
