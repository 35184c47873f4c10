/*
 * Turns A/Left-arrow and D/Right-arrow key releases into chops. Each chop places the player at the
 * left or right marker, fires the attack trigger, asks TreeCreator to advance the tree and plays a
 * chop sound. A 2D trigger contact or the STAGEFAIL event sets the dead flag, after which Update
 * ignores all input.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	
	
	private Animator _animator;
	
	private int _attack = Animator.StringToHash("Attack");
	
	private bool _isDead;
	
	
	// Sides
	private Transform _positionRight;
	private Transform _positionLeft;
	
	/// <summary>
	/// Side of the bottom branch as read after the previous chop; a chop on that same side skips
	/// UpdateTree. It starts empty, so the first chop always advances the tree.
	/// </summary>
	private string _sideNotToBeForNextChop = string.Empty;
	private string _playerChopSide;
	
	static Player _INSTANCE;
	public static Player INSTANCE{
         get{
             // Found lazily by a scene search on first access; stays null if no Player exists.
             if (_INSTANCE == null)
             {
                 _INSTANCE = FindObjectOfType<Player>();
             }
             return _INSTANCE;
         }         
     }
	
	void OnEnable(){
		EventManager.STAGEFAIL 		+= KillPlayer;
	}
	void OnDisable(){
		EventManager.STAGEFAIL 		-= KillPlayer;
	}

	// Use this for initialization
	void Start () {
		_isDead 			= false;
		_animator 			= transform.FindChild ("Graphics").GetComponent<Animator>();
		_positionLeft 	= GameObject.Find("PositionLeft").transform;
		_positionRight 	= GameObject.Find("PositionRight").transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(_isDead){
			return;
		}
  
        if(Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow)){
			Attack("Left");
        }
        if(Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow)){
			Attack("Right");
        }
	}

	void Attack(string side){
		
		_playerChopSide 	= side;
		
		// Select positions of axe
		Transform searchedTransform = _positionRight;
		if(side == "Left"){
			searchedTransform 		= _positionLeft;
		}
		else{
			searchedTransform 		= _positionRight;
		}
		
		transform.EqualPositionAndRotation(searchedTransform);
		
		
		if(_isDead == false){
			_animator.SetTrigger(_attack);
			
			if(_sideNotToBeForNextChop != side){
				TreeCreator.INSTANCE.UpdateTree(_playerChopSide);
			}
			SoundManager.INSTANCE.PlayChopSound();
			_sideNotToBeForNextChop = TreeCreator.INSTANCE.GetCurrentBranch();
			
		}
	}

	
	public void WaitForAnimation(){}
	
	void OnTriggerEnter2D(Collider2D hit) 
	{
		// The bush sound plays only while alive, but stage fail and KillPlayer run on every
		// contact.
		if(_isDead == false){
			SoundManager.INSTANCE.PlayBushHitSound();	
		}
		EventManager.INSTANCE.CallStageFail();
		KillPlayer();
	}

	
	void KillPlayer(){
		_isDead 	= true;
	}
}
