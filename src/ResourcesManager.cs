/*
 * Builds and tears down environment animations by following the GameController's
 * isEnvironnementController flag. Start groups twenty-one prefab fields into three lists of seven.
 * While the flag is set, one container is instantiated per activation and the three groups are
 * instantiated into it on staggered timers. When the flag clears, texture references are dropped
 * on each prefab's movie clip asset, the container is destroyed and this object deactivates, which
 * stops Update until something reactivates it.
 */
using System.Collections.Generic;
using GAF.Core;
using UnityEngine;

public class ResourcesManager : MonoBehaviour
{
	public GameObject gaf1; 
	public GameObject gaf2; 
	public GameObject gaf3; 
	public GameObject gaf4; 
	public GameObject gaf5; 
	public GameObject gaf6;
	public GameObject gaf7; 
	public GameObject gaf8; 
	public GameObject gaf9; 
	public GameObject gaf10; 
	public GameObject gaf11; 
	public GameObject gaf12; 
	public GameObject gaf13; 
	public GameObject gaf14; 
	public GameObject gaf15; 
	public GameObject gaf16; 
	public GameObject gaf17; 
	public GameObject gaf18; 
	public GameObject gaf19; 
	public GameObject gaf20; 
	public GameObject gaf21; 
	public List<GameObject> listGAF1;
	public List<GameObject> listGAF2;
	public List<GameObject> listGAF3;
	public List<GameObject> listGAF4;
	public GameObject container;
	private GameObject GAFContainer;
	private GAFMovieClip _clip;

	private bool isLoaded;
	private bool isDone;
	private GameController _gameController;
	private GameObject _gameCanvas;

	void Start()
	{		
		// Start requires an object named canvas_game_2 that carries a GameController; Update reads
		// _gameController every frame.
		_gameCanvas = GameObject.Find("canvas_game_2");
		
		_gameController = _gameCanvas.GetComponent<GameController>();

		isDone = false;

		// These calls append to the inspector lists, so any entries already assigned there stay in
		// front.
		listGAF1.Add(gaf1);
		listGAF1.Add(gaf2); 
		listGAF1.Add(gaf3); 
		listGAF1.Add(gaf4); 
		listGAF1.Add(gaf5); 
		listGAF1.Add(gaf6);
		listGAF1.Add(gaf7); 
		listGAF2.Add(gaf8); 
		listGAF2.Add(gaf9); 
		listGAF2.Add(gaf10); 
		listGAF2.Add(gaf11); 
		listGAF2.Add(gaf12); 
		listGAF2.Add(gaf13); 
		listGAF2.Add(gaf14);
		listGAF3.Add(gaf15);
		listGAF3.Add(gaf16);
		listGAF3.Add(gaf17);
		listGAF3.Add(gaf18);
		listGAF3.Add(gaf19);
		listGAF3.Add(gaf20);
		listGAF3.Add(gaf21);

		CancelInvoke("Unload1");
		CancelInvoke("Unload2");
		CancelInvoke("Unload3");
	}

	void Update()
	{
		if(_gameController.isEnvironnementController)
		{
			gameObject.SetActive(true);

			// isDone is reset in OnEnable, which limits the build to once per activation.
			if(!isDone)
			{
				GAFContainer = Instantiate(container);
				GAFContainer.transform.SetParent(gameObject.transform);

				// Spreading the three groups over 0.1, 0.25 and 0.4 seconds splits the
				// instantiation across several frames.
				Invoke("Load1", 0.1f);
				Invoke("Load2", 0.25f);
				Invoke("Load3", 0.4f);

				// The container is hidden right after creation; the invoked loads still parent
				// their clips into it while it is hidden.
				GAFContainer.SetActive(false);

				isDone = true;
			}
		}
		if(!_gameController.isEnvironnementController)
		{
			Invoke("Unload1", 0.1f);
			Invoke("Unload2", 0.2f);
			Invoke("Unload3", 0.3f);
			
			Destroy(GAFContainer);

			gameObject.SetActive(false);
		}
	}
	private void Load1()
	{
		foreach(GameObject obj in listGAF1)
		{
			GameObject clip = Instantiate(obj);
			clip.transform.SetParent(GAFContainer.transform);
		}
	}
	private void Load2()
	{
		foreach(GameObject obj in listGAF2)
		{
			GameObject clip = Instantiate(obj);
			clip.transform.SetParent(GAFContainer.transform);
		}
	}
	private void Load3()
	{
		foreach(GameObject obj in listGAF3)
		{
			GameObject clip = Instantiate(obj);
			clip.transform.SetParent(GAFContainer.transform);
		}
	}
	private void Unload1()
	{
		foreach(GameObject obj in listGAF1)
		{

			// Acts on the source prefab, not on the instances, and assumes the prefab's first
			// child holds a GAFMovieClip.
			obj.transform.GetChild(0).GetComponent<GAFMovieClip>().asset.dropLoadedTexturesReferences();
		}
	}
	private void Unload2()
	{
		foreach(GameObject obj in listGAF2)
		{
			
			obj.transform.GetChild(0).GetComponent<GAFMovieClip>().asset.dropLoadedTexturesReferences();
		}
	}
	private void Unload3()
	{
		foreach(GameObject obj in listGAF3)
		{
			
			obj.transform.GetChild(0).GetComponent<GAFMovieClip>().asset.dropLoadedTexturesReferences();
		}
	}
	private void OnEnable()
	{
		isDone = false;
	}
}
