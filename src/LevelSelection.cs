/*
 * Runs a level-select screen. Start reads saved volume, sound and car choice from PlayerPrefs,
 * then makes three ordered passes over the level buttons: disable all, number them, and re-enable
 * as many as the car's saved level count allows. Each frame, Update handles Escape and horizontal
 * swipes, which move pageNumber, then changeStat eases the current container's width toward that
 * page. The arrow buttons and _currentBttnSet also write pageNumber and currentBttnSet, which
 * changeStat reads. Each LevelN method stores N as CurrentLevel and loads the scene "Level1".
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {

    /// <summary>
    /// Each Image's children are the level buttons, and each button has a Text as its first child;
    /// buttons are counted in array order, then child order.
    /// </summary>
    public Image[] btnContainer; 
	public float smooth;
    private int pageNumber = 0;
    public static int LevelCompleted;
    /// <summary>
    /// Thresholds are compared with the absolute pixel distance along one axis between where a
    /// touch began and where it ended.
    /// </summary>
    public float minSwipeDistY, minSwipeDistX;
    /// <summary>
    /// Level count for the selected car; it stays 0 if carName matches none of the four names.
    /// </summary>
    int btnLength;
    /// <summary>
    /// Running counter shared by the btnOnOff passes and reset at the start of each one.
    /// </summary>
    int bttnCount;
    /// <summary>
    /// Set on a touch's Began frame and read on a later Ended frame.
    /// </summary>
    private Vector2 startPos;
    public int currentBttnSet;


    string carName;

    // Use this for initialization
    void Start ()
    {
        
        // GetFloat returns 0 for a missing key, so the screen is silent until a volume has been
        // saved.
        transform.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("VolumeLevel");

        carName = PlayerPrefs.GetString("Carname");
        // Disabling and numbering must come before mode 2, which only turns buttons back on.
        btnOnOff(0);
        btnOnOff(1);
        if (carName == "car1")
        {
            btnLength = PlayerPrefs.GetInt("Car1Level");
        }
        else if (carName == "car2")
        {
            btnLength = PlayerPrefs.GetInt("Car2Level");
        }
        else if(carName == "car3")
        {
            btnLength= PlayerPrefs.GetInt("Car3Level");
        }
        else if (carName == "car4")
        {
            btnLength = PlayerPrefs.GetInt("Car4Level");
        }
        // Must run after btnLength is set, or only the first button is enabled.
        btnOnOff(2);
        Debug.Log(carName);



        //for sounds ON/OFF 
        if (PlayerPrefs.GetInt("soundOnOff") == 0 && AudioListener.pause == true)
        {
            AudioListener.pause = false;
        }
      
    }

    /// <summary>
    /// Mode 0 disables every button, mode 1 labels them " 1", " 2" and so on, continuing across
    /// containers, and mode 2 enables a prefix of them; other values do nothing.
    /// </summary>
    void btnOnOff(int mode)
    {
       
        bttnCount = 0;
        for (int j = 0; j < btnContainer.Length; j ++)
        {
            // The first container's child count is used for every container, so each container
            // needs at least that many children.
            for (int i = 0; i < btnContainer[0].transform.childCount; i++)
            {
                if (mode == 0)
                {
                    btnContainer[j].gameObject.transform.GetChild(i).GetComponent<Button>().interactable = false;

                }

                if (mode == 1)
                {
                    bttnCount++;
                    btnContainer[j].gameObject.transform.GetChild(i).transform.GetChild(0).GetComponent<Text>().text = " " + bttnCount;
                }

                // bttnCount stops rising once it passes btnLength, so exactly btnLength + 1
                // buttons are enabled: btnLength 2 enables buttons 1 to 3, and 0 still enables the
                // first.
                if (mode == 2 && btnLength >= bttnCount)
                {
                    btnContainer[j].gameObject.transform.GetChild(i).GetComponent<Button>().interactable = true;
                    bttnCount++;
                }

                

            }
        }
    }

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("Vehicleselect");
        }

        //Touch screen funcationallity 
		if(Input.touchCount > 0)
		{
			// Only the first touch is read; other fingers are ignored.
			Touch touch = Input.touches[0];
			switch(touch.phase)
			{
			case TouchPhase.Began:
				//Get the position of mouse/finger when pressed
				startPos = touch.position;
				break;
			case TouchPhase.Ended:
                //check vertical swap
				Vector3 endY = new Vector3(0, touch.position.y, 0);
				Vector3 startY = new Vector3(0, startPos.y, 0);

				// With x and z zeroed, the magnitude is just the absolute vertical difference.
				var swipeDistY =  (endY - startY).magnitude;
				if(swipeDistY > minSwipeDistY)
				{
                    //Returns 1 if value is positive and -1 if value is negative
					float swipeValueY = Mathf.Sign (touch.position.y - startPos.y);
					
					if(swipeValueY > 0)//UP
					{
					}
					else if (swipeValueY < 0)//DOWN
					{
					}
				}
                // check the horizontal swaps
                Vector3 endX = new Vector3(touch.position.x, 0,0);
                Vector3 startX = new Vector3(startPos.x,0,0);

                // The horizontal test runs even when the vertical one passed, so a diagonal swipe
                // past both thresholds still changes the page.
                var swipeDistX = (endX - startX).magnitude;
                if(swipeDistX > minSwipeDistX)
                {
                     float swipeValueX = Mathf.Sign(touch.position.x - startPos.x);
                    // A rightward swipe moves to the previous set and a leftward swipe to the
                    // next. Swipes cap pageNumber at 8.
                    if(swipeValueX > 0)
                    {
                        if (pageNumber >0 )
                        {
                            pageNumber--;
                            Debug.Log("left_bttn");

                        }
                    }
                    else if (swipeValueX < 0)
                    {
                        if (pageNumber < 8 )
                        {
                            pageNumber++;
                            Debug.Log("right_bttn");
                           
                        }
                    }
                }
				break;
			}
		}

        // Called every frame, even with no touch, so the width keeps easing after a page change.
        changeStat();
    }
    /// <summary>
    /// Switching sets resets pageNumber, so the newly chosen container eases back toward width 0.
    /// </summary>
    public void _currentBttnSet(int set)
    {
        // changeStat indexes btnContainer with this value every frame, so set must be a valid
        // index into the array.
        currentBttnSet = set;
        pageNumber = 0;
    }
    void changeStat()
    {
        
        // The target width is 500 per step. pageNumber 2 gives 1000, reached by easing smooth ×
        // deltaTime of the gap each frame, or at once when that reaches 1.
        Vector2 targetSize = new Vector2(pageNumber * 500, 0);
        // Lerp clamps its factor at 1. With smooth 5 at 50 fps the factor is 0.1, so easing from
        // width 0 toward 1000 gives 100, then 190, then 271.
        btnContainer[currentBttnSet].rectTransform.sizeDelta = Vector2.Lerp(btnContainer[currentBttnSet].rectTransform.sizeDelta, targetSize, smooth * Time.deltaTime);
        

    }
	public void left_bttn()
    {
        // Uses the same lower bound of 0 as the rightward swipe.
        if (pageNumber > 0)
        {
            pageNumber--;
            Debug.Log("left_bttn");

        }
    }
    public void right_bttn()
    {
        // The arrow button caps pageNumber at 7.
        if (pageNumber < 7 )
        {
            pageNumber++;
            Debug.Log("right_bttn");
        }
    }

    /// <summary>
    /// The twenty LevelN methods differ only in the CurrentLevel value they store; all of them load
    /// the same scene, "Level1".
    /// </summary>
    public void Level1()
    {
        Debug.Log("Load Level 1");
        PlayerPrefs.SetInt("CurrentLevel", 1);
        Application.LoadLevel("Level1");
    }
    public void Level2()
    {
        Debug.Log("Load Level 2");
        PlayerPrefs.SetInt("CurrentLevel", 2);
        Application.LoadLevel("Level1");
    }
    public void Level3()
    {
        Debug.Log("Load Level 3");
        PlayerPrefs.SetInt("CurrentLevel", 3);
        Application.LoadLevel("Level1");
    }
    public void Level4()
    {
        Debug.Log("Load Level 4");
        PlayerPrefs.SetInt("CurrentLevel", 4);
        Application.LoadLevel("Level1");
    }
    public void Level5()
    {
        Debug.Log("Load Level 5");
        PlayerPrefs.SetInt("CurrentLevel", 5);
        Application.LoadLevel("Level1");
    }
    public void Level6()
    {
        Debug.Log("Load Level 6");
        PlayerPrefs.SetInt("CurrentLevel", 6);
        Application.LoadLevel("Level1");
    }
    public void Level7()
    {
        Debug.Log("Load Level 7");
        PlayerPrefs.SetInt("CurrentLevel", 7);
        Application.LoadLevel("Level1");
    }

    public void Level8()
    {
        Debug.Log("Load Level 8");
        PlayerPrefs.SetInt("CurrentLevel", 8);
        Application.LoadLevel("Level1");
    }

    public void Level9()
    {
        Debug.Log("Load Level 9");
        PlayerPrefs.SetInt("CurrentLevel", 9);
        Application.LoadLevel("Level1");
    }

    /// <summary>
    /// Level buttons past the tenth still need btnContainer children to call them, and mode 2 only
    /// enables them once btnLength is high enough.
    /// </summary>
    public void Level10()
    {
        Debug.Log("Load Level 10");
        PlayerPrefs.SetInt("CurrentLevel", 10);
        Application.LoadLevel("Level1");
    }

    public void Level11()
    {
        Debug.Log("Load Level 11");
        PlayerPrefs.SetInt("CurrentLevel", 11);
        Application.LoadLevel("Level1");
    }

    public void Level12()
    {
        Debug.Log("Load Level 12");
        PlayerPrefs.SetInt("CurrentLevel", 12);
        Application.LoadLevel("Level1");
    }

    public void Level13()
    {
        Debug.Log("Load Level 13");
        PlayerPrefs.SetInt("CurrentLevel", 13);
        Application.LoadLevel("Level1");
    }

    public void Level14()
    {
        Debug.Log("Load Level 14");
        PlayerPrefs.SetInt("CurrentLevel", 14);
        Application.LoadLevel("Level1");
    }

    public void Level15()
    {
        Debug.Log("Load Level 15");
        PlayerPrefs.SetInt("CurrentLevel", 15);
        Application.LoadLevel("Level1");
    }

    public void Level16()
    {
        Debug.Log("Load Level 16");
        PlayerPrefs.SetInt("CurrentLevel", 16);
        Application.LoadLevel("Level1");
    }

    public void Level17()
    {
        Debug.Log("Load Level 17");
        PlayerPrefs.SetInt("CurrentLevel", 17);
        Application.LoadLevel("Level1");
    }

    public void Level18()
    {
        Debug.Log("Load Level 18");
        PlayerPrefs.SetInt("CurrentLevel", 18);
        Application.LoadLevel("Level1");
    }

    public void Level19()
    {
        Debug.Log("Load Level 19");
        PlayerPrefs.SetInt("CurrentLevel", 19);
        Application.LoadLevel("Level1");
    }

    public void Level20()
    {
        Debug.Log("Load Level 20");
        PlayerPrefs.SetInt("CurrentLevel", 20);
        Application.LoadLevel("Level1");
    }



    /// <summary>
    /// Goes to the same scene as the Escape key in Update.
    /// </summary>
    public void LevelSelection_Back()
    {
        Debug.Log("Load Velect Selection Screen");
        Application.LoadLevel("Vehicleselect");
    }
}
