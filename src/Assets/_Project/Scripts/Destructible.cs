/*
 * Shows a warning icon above this object while a car-tagged collider is inside its trigger, and
 * plays the object's audio clip whenever a "Car_Coll" object hits it. Awake works out the icon's
 * rest and raised positions in world space, and DOTween moves it between them. Once raised, Blink
 * loops its scale between 0.15 and 0.2 for as long as isUp holds. The first "Car_Coll" collision
 * sets destroyed, kills the tweens and hides the icon, and from then on trigger events are
 * ignored.
 */
using UnityEngine;
using DG.Tweening;

public class Destructible : MonoBehaviour {

	Tween tween;
	public Transform warningIcon;
	public Transform iconHolder;
	Vector3 endScale;
	Vector3 startScale = Vector3.zero;
	private float animMoveTime = 1;
	private float animGowTime = 0.25f;
	Vector3 startPos;
	Vector3 endPos;
	bool isUp;
	bool inRange;
	bool isBig;
	Rigidbody myRigidbody;
	AudioSource audio;

	void Awake () {
		if (GetComponent<Rigidbody>())
			myRigidbody =GetComponent<Rigidbody> ();
		SetIcon ();
		// Sleep after enabling gravity keeps the body at rest until a contact or force wakes it.
		myRigidbody.useGravity = true;
		myRigidbody.Sleep ();
		audio = GetComponent<AudioSource> ();
	}

	bool destroyed;
	public void OnCollisionEnter(Collision coll)
	{

		if (coll.gameObject.tag == "Car_Coll") {
						audio.PlayOneShot (audio.clip);
				}

		if (coll.gameObject.tag == "Car_Coll" && !destroyed) {
						// The sound plays on every car hit, but the icon teardown runs only on the
						// first.
						destroyed = true;
			warningIcon.DOKill();
			ResetIcon();
			iconHolder.gameObject.SetActive(false);
			warningIcon.gameObject.SetActive(false);
			warningIcon.DOKill();
		}

	}
	public void OnTriggerEnter(Collider coll)
	{
				
				if (coll.tag == "Car" && !destroyed) {
			MoveIcon ();
		}
	}
	
	public void OnTriggerExit(Collider coll)
	{
		
		if (coll.tag == "Car" && !destroyed) 
		{ GoDown();
		}
	}



	void SetIcon()
	{
		if (warningIcon != null) {
						endPos = new Vector3(0,0.495f,0);
						warningIcon.transform.localPosition = endPos;
						// Captured in world space once, so the tween targets stay fixed even if
						// the object later moves.
						endPos = warningIcon.transform.position;
						startPos = new Vector3(0,-0.40499997f,0);
						warningIcon.transform.localPosition = startPos;
						startPos = warningIcon.transform.position;
						warningIcon.localScale = startScale;
						endScale = new Vector3(0.3f,0.3f,0.3f); 
						iconHolder.gameObject.SetActive(false);
				}
	}

	void ResetIcon()
	{
				if (warningIcon != null) {
				warningIcon.position =startPos;
				iconHolder.gameObject.SetActive(false);
				warningIcon.localScale = Vector3.zero;
						warningIcon.DOKill();
						isBig = false;
						isUp = false;
				}
	}
	void GoDown()
	{	isUp = !isUp;
		tween =	warningIcon.transform.DOMove(new Vector3(startPos.x,startPos.y,startPos.z),animMoveTime).SetEase(Ease.OutBounce).OnComplete(ResetIcon).OnStart(()=>{warningIcon.DOScale(0,animMoveTime); } );
	}

			void MoveIcon()	
	{
		if (warningIcon != null&&warningIcon!=null) {
			iconHolder.gameObject.SetActive (true);
						if (!isUp) {
                        		// isUp is set only when the tween starts, and the holder turns to
                        		// face the main camera on each update of the rise.
                        		tween =warningIcon.transform.DOMove (new Vector3 (endPos.x, endPos.y, endPos.z), animMoveTime).SetEase (Ease.OutBounce).OnStart (() => {	
                             				isUp = true;
                             				warningIcon.DOScale (0.2f, animMoveTime);
                        }).OnUpdate (() => { iconHolder.LookAt (Camera.main.transform); }).OnComplete (Blink);
						}
				}
	}
	void Blink()
	{

		// Each scale tween calls Blink again on completion, so the pulse runs until isUp is false
		// or DOKill stops it.
		if (isUp) {
						if (!isBig) {
								warningIcon.DOScale (0.15f, animGowTime).OnComplete (Blink);
						} else {
								warningIcon.DOScale (0.2f, animGowTime).OnComplete (Blink);
						}
						isBig = !isBig;
				}
	}


}
