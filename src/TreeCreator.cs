/*
 * Builds and advances a stack of branches. BranchList keeps them bottom first, and names of the
 * form Branch_Side_Number carry the side and height index that other methods parse. Each
 * UpdateTree call slides the tree down, throws a collider-free copy of the bottom branch sideways
 * with FlyLog, destroys it, and spawns a new top branch.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreeCreator : MonoBehaviour {

	GameObject _branchMiddle;
	GameObject _branchLeft;
	GameObject _branchRight;
	
	public Transform _lastCreatedBranch;
	public Transform _currentBranch;

	public List<Transform> BranchList; 

	float _supposedPosition;
	
	
	
	
	/// <summary>
	/// Starts at 1 to match the unnumbered starting branch, so the first spawned branch is numbered
	/// 2.
	/// </summary>
	int _branchCounter 	= 1;

	static TreeCreator _INSTANCE;
	public static TreeCreator INSTANCE{
         get{
             if (_INSTANCE == null)
             {
                 _INSTANCE = FindObjectOfType<TreeCreator>();
             }
             return _INSTANCE;
         }   
     }
	
	void Awake(){

        if(_INSTANCE == null)
            _INSTANCE = this;
        else if(this != _INSTANCE)
            Destroy(gameObject);
	}
	
	
	
	// Use this for initialization
	void Start () {
		LoadBranches();
		_currentBranch 			= transform.FindChild ("Branch_Middle");
		BranchList.Add(_currentBranch);
		_lastCreatedBranch 		= _currentBranch;
		CreateNewBranch();
		CreateNewBranch();
		CreateNewBranch();
	}
	
	void LoadBranches(){
		_branchMiddle 	= Resources.Load ("Prefabs/Branch_Middle") as GameObject;
		_branchLeft 	= Resources.Load ("Prefabs/Branch_Left") as GameObject;
		_branchRight 	= Resources.Load ("Prefabs/Branch_Right") as GameObject;
		
	}
	
	/**
		Creates new branch
		Parents it to tree
		Adds to branch position to tree position so it gets correct position
	*/
	void CreateNewBranch(){
		
		_branchCounter++;
		GameObject prefabToSpawn 	= SelectRandomBranch();


		
		GameObject createdBranch 	= Instantiate (prefabToSpawn, _lastCreatedBranch.position, _lastCreatedBranch.rotation) as GameObject;
		createdBranch.transform.name 	  = prefabToSpawn.name + "_" + _branchCounter;
		createdBranch.transform.parent 	  	  = transform;

		createdBranch.transform.AddToPositionY(2.5f);
		_lastCreatedBranch = createdBranch.transform;
		BranchList.Add(_lastCreatedBranch);
	}

	GameObject SelectRandomBranch(){
		
		// A name like Branch_Left_2 splits into Branch, Left, 2. After a Left or Right branch the
		// next is always Middle, so two side branches never stack directly.
		string[] branchName 		= _lastCreatedBranch.name.Split("_"[0]);
		if(branchName[1] == "Right" || branchName[1] == "Left"){
			return _branchMiddle;
		}
		
		// Upper bound is exclusive, giving 1 to 3; the default case is unreachable.
		int randomBranch 			= Random.Range(1, 4);
		switch (randomBranch) {
			case 1: return _branchLeft; 
			case 2: return _branchMiddle; 
			case 3: return _branchRight; 	
			default:
			return null;
		}
	}
	
	void DestroyCurrentBranch(){
		
		BranchList.Remove(_currentBranch);
		Destroy (_currentBranch.gameObject);
		// After removal the next branch up sits at index 0 and becomes current.
		_currentBranch 			= BranchList[0];

		
		HUD.INSTANCE.AddToLogCounter();
	}
	
	
	void TossBranch(string side){
		GameObject branchGameObject = _currentBranch.gameObject;

		foreach (Transform t in branchGameObject.transform) {
			if(t.GetComponent<BoxCollider2D>()){
				t.GetComponent<SpriteRenderer>().sortingLayerName = "Background";
				// DestroyImmediate, because a deferred Destroy would leave the collider in place
				// when the branch is cloned below.
				DestroyImmediate(t.GetComponent<BoxCollider2D>());
			}
       	}
	
		GameObject g 			= Instantiate (branchGameObject, branchGameObject.transform.position, branchGameObject.transform.rotation) as GameObject;
		
		FlyLog log 				= g.AddComponent<FlyLog>();
		log.Direction(side);
		
	}
	
	public void UpdateTree(string side){
		
		MoveTreeDown();
		TossBranch(side);
		DestroyCurrentBranch();
		CreateNewBranch();
	}

	void MoveTreeDown(){
		
		string[] branchName 	= BranchList[0].name.Split("_"[0]);
		// Uses the bottom branch's number as its height index, with the unnumbered starting branch
		// counting as 1. For Branch_Left_3 the tree tweens to y -7.5, lowering it 2.5 per chop.
		int branchInt 			= branchName.Length > 2 ? (int.Parse(branchName[2])) : 1;
		iTween.MoveTo(gameObject, iTween.Hash("y", branchInt * -2.5f, "time", 0.1f));
	}
	
	public string GetCurrentBranch(){
		
		string[] branchName 		= BranchList[0].name.Split("_"[0]);
		return branchName[1];
	}
	

	public string GetNextBranch(){
		string[] branchName 		= BranchList[1].name.Split("_"[0]);
		return branchName[1];
	}
}
