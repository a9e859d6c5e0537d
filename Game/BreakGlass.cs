/*
 * Keeps a pool of five glass effects under glassParent. ShowGlass activates the first inactive one
 * at a random spot and does nothing if all are shown; HideGlass deactivates the first active one.
 */
using UnityEngine;

//破碎玻璃块

public class BreakGlass : MonoBehaviour 
{
	public static BreakGlass instance;
	
	public GameObject glassPrefab;
	public Transform glassParent;
	public GameObject[] glass;
	
	public float screenWidth;
	public float screenHeight;
	
	void Awake()
	{		
		instance = this;
	}
	
	void Start()
	{		
		screenHeight = -1280;
		// Both bounds are negative and scaled by aspect: a 720 by 1280 screen gives -720 and
		// -1280, so glass lands between them and the parent origin.
		screenWidth = screenHeight/ Screen.height *Screen.width;
				
		glass = new GameObject[5];
		
		for(int i = 0; i < glass.Length; i++)
		{
			GameObject _glassPrefab = Instantiate(glassPrefab) as GameObject;
			
			_glassPrefab.transform.parent = glassParent;
			_glassPrefab.transform.localScale = Vector3.one;
			
			_glassPrefab.SetActive(false);
			
			glass[i] = _glassPrefab;
		}
	}
	
	public void ShowGlass()
	{		
		for(int i = 0; i < glass.Length; i++)
		{
			if(glass[i].activeSelf == true)
				continue;
		
			glass[i].transform.localPosition = new Vector3(Random.Range(screenWidth, 0.0f), Random.Range(screenHeight, 0.0f), 0.0f);
			glass[i].SetActive(true);
			
			return;
		}
	}
	
	public void HideGlass()
	{		
		for(int i = 0; i < glass.Length; i++)
		{
			if(glass[i].activeSelf != true)
				continue;
			
			glass[i].SetActive(false);
			
			return;	
		}
	}
}
