/*
 * Drives a vehicle-selection screen that reads the coin total and per-car unlock flags from
 * PlayerPrefs and shows a lock icon, price panel and buy button for the selected car. Each frame,
 * Update eases the camera and a button container toward the position for the current slide step.
 * Buying deducts the price, saves the new total and the car's unlock flag, then refreshes the
 * display. The static carNumber, counted from 1, indexes iconOnOff and price and links selection,
 * buying and driving; Drive_bttn saves the chosen car's name before loading the level-selection
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarSelection : MonoBehaviour 
{

    public GameObject _Camera;    
	public float smooth;

	public static string player_car;
	public static int carNumber;						//Number which tells which car is selected
	private int slideStep;

	public Text TotalCoin;
	public Text Cost;
	public Text insufficient;							

	public Image[] lockIcon;						//Lock image of all the buses
	/// <summary>
	/// Indexed by carNumber; entry i mirrors the PlayerPrefs key "car"+i, where 1 means unlocked,
	/// and entry 0 is never reloaded from PlayerPrefs.
	/// </summary>
	private int[] iconOnOff = 
	    new int[5]{0,1, 1, 1, 1};					//Bus Unlock(1) and Lock(0) value save here	

	public Image performance;					//performance graph of the bus object
	public Sprite[] performanceTex;				//performance graph of all the buses image
	public Image vehicle;						//actual bus image
	public Sprite[] vehicleTex;					//actual bus image of all the buses

    private Button leftButton;		//button for slide backward
    private Button rightButton;     //button for slide forward
    private float posY;
    private float posZ;
	private Vector3 newPosition;

    public Button buy;							
	public Button select;													

	public Sprite[] butTexture;						

	private int totalCoins;					//Total coin earned by player in game
	/// <summary>
	/// Indexed by carNumber like iconOnOff, so carNumber 3 costs 10000 coins.
	/// </summary>
	private int[] price = 
	    new int[5]{0, 0, 2500, 10000, 15000};			//Bus price
	public Image busBttnContainer;

    void Start ()
    {
        // The camera keeps its starting y and z; changeStat only changes its x.
        posY = _Camera.transform.position.y;
        posZ = _Camera.transform.position.z;

		totalCoins = PlayerPrefs.GetInt("Coin");

		if (PlayerPrefs.GetInt ("soundOnOff") == 0 && AudioListener.pause) 
		{
			AudioListener.pause = false;
		}

		// lockIcon counts from 0, so car i maps to lockIcon[i-1]; a key that was never saved reads
		// as 0, which counts as locked.
		iconOnOff[1] = PlayerPrefs.GetInt("car1");
		iconOnOff[2] = PlayerPrefs.GetInt("car2");
		iconOnOff[3] = PlayerPrefs.GetInt("car3");
		iconOnOff[4] = PlayerPrefs.GetInt("car4");
		for (int i = 1; i <= 4; i++) 
		{
			if (iconOnOff [i] == 1)
			{
				lockIcon [i - 1].enabled = false;
			}
			else 
			{
				lockIcon [i - 1].enabled = true;
			}

		}
		TotalCoin.text = totalCoins + "";
		GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("VolumeLevel");

			leftButton = GameObject.Find ("Left_Bttn").
				GetComponent<Button> ();
			rightButton = GameObject.Find ("Right_Bttn").
				GetComponent<Button> ();

			carNumber = PlayerPrefs.GetInt ("PlayerCar");
			carNumber = 1;

			// Needs carNumber and the flags already set, since it indexes both arrays with
			// carNumber.
			checkLockIcon ();

    }


    void Update()
    {
		changeStat ();
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel ("MainMenu");
		}

    }


    /// <summary>
    /// Runs every frame from Update and picks a target camera x and left/right button states from
    /// slideStep. It then moves the camera and container a fraction smooth*deltaTime of the
    /// remaining distance, so the motion slows near the target.
    /// </summary>
    void changeStat() 
	{
        Vector3 pos1 = new Vector3(-397.11f, posY, posZ);
        Vector3 pos2 = new Vector3(-385.6f, posY, posZ);
        Vector3 pos3 = new Vector3(-397.11f, posY, posZ );
        Vector3 pos4 = new Vector3(-385.6f, posY, posZ);

        if (slideStep == 0)
        {
            newPosition = pos1;
            leftButton.interactable = false;
            rightButton.interactable = true;
        }
        else if (slideStep == 1)
        {
            newPosition = pos2;
            leftButton.interactable = true;
            rightButton.interactable = true;
        }
        else if (slideStep == 2)
        {
            newPosition = pos3;
            leftButton.interactable = true;
            rightButton.interactable = false;
        }
        else if (slideStep == 3)
        {
            newPosition = pos4;
            leftButton.interactable = true;
            rightButton.interactable = false;
        }

        _Camera.transform.position = Vector3.Lerp(_Camera.transform.position
                          ,newPosition,smooth*Time.deltaTime);

		// The width grows by 700 per step, so slideStep 2 targets a width of 1400.
		Vector2 containerSize = new Vector2 (slideStep * 700, 0);

		this.busBttnContainer.rectTransform.sizeDelta = 
			Vector2.Lerp (this.busBttnContainer.rectTransform.sizeDelta, 
					containerSize, smooth * Time.deltaTime);

    }


    /// <summary>
    /// vehicleNumber counts from 0 like the sprite arrays, but carNumber is stored from 1, so
    /// vehicleSelect(2) shows sprite 2 and sets carNumber 3.
    /// </summary>
    public void vehicleSelect(int vehicleNumber)
    {

        performance.overrideSprite = performanceTex[vehicleNumber];
        vehicle.overrideSprite = vehicleTex[vehicleNumber];
        
		carNumber = vehicleNumber+1;

		checkLockIcon ();

    }


    public void left_bttn() 
	{
        if (slideStep > 0) 
		{
			slideStep--;
		}
        
    }


    public void right_bttn() 
	{
		// Keeps slideStep within 0 to 2.
		if (slideStep < 2) 
		{
			slideStep++;
		}
      
    }


	/// <summary>
	/// Only an unlocked car's name is saved; a locked car or any other carNumber falls back to
	/// "car1".
	/// </summary>
	public void Drive_bttn()
	{

		if (carNumber == 1 && iconOnOff [carNumber] == 1) 
		{
			PlayerPrefs.SetString ("Carname", "car1");
		} 
		else if (carNumber == 2 && iconOnOff [carNumber] == 1) 
		{
			PlayerPrefs.SetString ("Carname", "car2");
		}
		else if (carNumber == 3 && iconOnOff [carNumber] == 1) 
		{
			PlayerPrefs.SetString ("Carname", "car3");
		}
		else if (carNumber == 4 && iconOnOff [carNumber] == 1) 
		{
			PlayerPrefs.SetString ("Carname", "car4");
		}
		else 
		{
			PlayerPrefs.SetString ("Carname", "car1");
		}

		Application.LoadLevel ("LevelSelection");
	}


	public void Buy_bttn()
	{
		// With 12000 coins and carNumber 3, priced at 10000, the purchase leaves 2000, which is
		// saved to "Coin" before the unlock flag.
		if (totalCoins >= price [carNumber]) 
		{
					
				int finalCoins = totalCoins - price [carNumber];
				
					PlayerPrefs.SetInt ("Coin", finalCoins);
					totalCoins = finalCoins;
				if (carNumber == 1) 
				{
					PlayerPrefs.SetInt ("car1", 1);
				}
				if (carNumber == 2) 
				{
					PlayerPrefs.SetInt ("car2", 1);
				}
				if (carNumber == 3) 
				{
					PlayerPrefs.SetInt ("car3", 1);
				}
				if (carNumber == 4) 
				{
					PlayerPrefs.SetInt ("car4", 1);
				}
				// Re-reads the flags just written, so the lock icon, price panel and buy button
				// hide right away.
				checkLockIcon ();
	
					TotalCoin.text = finalCoins + "";

		} 
		else 
		{
			// The message stays visible until the next checkLockIcon call, which follows any
			// vehicleSelect or successful purchase.
			insufficient.enabled = true;
		}
	}

	public void Select_bttn()
	{
		
	}


	public void Back_bttn()
	{
		Application.LoadLevel ("MainMenu");
	}


	/// <summary>
	/// Reloads every unlock flag but updates the lock icon only for the current car, and hides the
	/// insufficient-coins message.
	/// </summary>
	public void checkLockIcon()
	{
		
		insufficient.enabled = false;

		iconOnOff[1] = PlayerPrefs.GetInt("car1");
		iconOnOff[2] = PlayerPrefs.GetInt("car2");
		iconOnOff[3] = PlayerPrefs.GetInt("car3");
		iconOnOff[4] = PlayerPrefs.GetInt("car4");

			if (iconOnOff [carNumber] == 1)
			{
				lockIcon [carNumber - 1].enabled = false;
				buy.gameObject.SetActive (false);
				Cost.gameObject.transform.parent.gameObject.SetActive (false);
			} else {
				// Toggles the parent of the Cost text, so the whole price panel shows or hides
				// along with the label.
				Cost.gameObject.transform.parent.gameObject.SetActive (true);
				Cost.text = price [carNumber] + "";
				lockIcon [carNumber - 1].enabled = true;
				buy.gameObject.SetActive (true);
			}
		}

}
