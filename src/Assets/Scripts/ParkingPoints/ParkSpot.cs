/*
 * Colours a parking bay and drives the park timer while a collider tagged "Car" sits inside its
 * trigger. On each physics step the car is judged: facing the same way as the bay with every hit
 * box triggered is good parking, facing away is the wrong direction, and anything else is bad.
 * Leaving the trigger resets the bay and shows the spot finder again. The bay is deactivated at
 * the end of Awake and fetches the shared timer from the HUD in Start.
 */
using UnityEngine;

public class ParkSpot : MonoBehaviour 
{
	public ParkHitBox[] ParkHitBox;
	public MeshRenderer[] meshRenderer;
	public Color goodParkedColor = Color.green;
	public Color badParkedColor = Color.yellow;
	public Color notParkedColor = Color.red;
	public GameObject ParkingText;
	private ParkTimer timer;

	private void OnTriggerStay(Collider other) 
	{
		if(other.tag == "Car")
		{
			GameHud.instance.SetSpotfinder(false);
			// A positive dot product means the car's forward axis is within 90 degrees of the
			// bay's.
			if(Vector3.Dot(other.transform.rotation * Vector3.forward , (transform.rotation * Vector3.forward)) > 0)
			{
                foreach (var hitBox in ParkHitBox) 
				{
					// The first untriggered hit box ends the check as bad parking.
					if(hitBox.isTriggerd == false)
					{
						BadParked(other , false);
						return;
					}
				}
				GoodParked(other);
			}
			else //wrong direction
			{
				BadParked(other , true);
			}
		}
	}
	private void Awake() 
	{
		// Runs before Start has fetched the timer, so only the colour and text are reset here.
		NotParked();
		gameObject.SetActive(false);
	}
	void Start() 
	{
		timer = GameHud.instance.parkTimer;
	}
   
	void OnEnable() 
	{
		SetParkSpotColor(notParkedColor);
		SetParkSpotSilouette(notParkedColor, 1f);
	}
	private void OnTriggerExit(Collider other) 
	{
		if (other.tag == "Car") 
		{
			GameHud.instance.SetSpotfinder(true);
			NotParked();
		}
	}
	protected virtual void OnDrawGizmos()
	{
		DebugExtension.DrawArrow(transform.position , transform.rotation * Vector3.forward , Color.green);
		Matrix4x4 cubeTransform = Matrix4x4.TRS(transform.position + new Vector3(0,0.5f,0), transform.rotation, Vector3.one);
		DebugExtension.DebugLocalCube(cubeTransform, new Vector3(2,1,4), Color.green);
	}

	public void SetParkSpotColor(Color color) 
	{
		if (meshRenderer != null) 
		{
			foreach (var mesh in meshRenderer) 
			{
				// sharedMaterial is edited, so every renderer using that material changes colour
				// too.
				mesh.sharedMaterial.SetColor("_Color", color);
				mesh.sharedMaterial.SetColor("_Color2", color);
			}
		}
	}

	public void SetParkSpotSilouette(Color silouette,float aplha) 
	{
		if (meshRenderer != null) 
		{
			foreach (var mesh in meshRenderer) 
			{
				// The silhouette colour is multiplied by the alpha argument, which scales all four
				// channels.
				mesh.sharedMaterial.SetColor("_Color3", silouette*aplha);

			}
		}
	}
    protected virtual void GoodParked(Collider other)
    {
		SetParkSpotColor(goodParkedColor);
		ParkingText.SetActive(false);
		// Gear 0 starts the countdown; StartTimer ignores the repeated calls from each physics
		// step while it is counting.
		if(other.GetComponentInParent<AxisCarController>().inputGear == 0)
		{
			if(timer != null)
			{
				timer.gameObject.SetActive(true);
				timer.StartTimer();
			}
		}
		else
		{
			if(timer != null)
			{
				timer.gameObject.SetActive(false);
			}
            // Any other gear hides the timer and shows the arrow pointing to gear 0.
            GameHud.instance.SetGearShiftArrow(0);
		}
    }
    protected virtual void BadParked(Collider other , bool wrongDirection)
    {
        if(timer != null)
        {
            if(wrongDirection)
            {
                timer.gameObject.SetActive(true);
                // Shows the wrong-parking sprite and stops any running countdown.
                timer.WrongParking();
            }
            else
            {
                timer.gameObject.SetActive(false);
            }
        }

        GameHud.instance.DisableGearShiftArrow();
		SetParkSpotColor(badParkedColor);
		ParkingText.SetActive(false);

	}
    protected virtual void NotParked()
    {
		SetParkSpotColor(notParkedColor);
		ParkingText.SetActive(true);
		if(timer != null)
		{
			timer.gameObject.SetActive(false);
		}
	}

}
