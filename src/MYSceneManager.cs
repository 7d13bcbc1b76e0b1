/*
 * Runs one race of a four-race cup in the Level1 or Level2 scene and keeps cup progress in
 * PlayerPrefs. Awake reads the saved race number, turns on that race's track objects and opponent
 * cars, places the selected player car at that race's start point and gives it to the camera.
 * Start applies audio settings and resets a cup that has been won. During the race, Update and a
 * repeating call keep the position text current, and Escape toggles pause. When the race ends,
 * lapCompelte pays cash, stops the cars, stores the result and judges the cup after race 4.
 * nextBTnClick then saves the next race number and returns to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MYSceneManager : MonoBehaviour
{
    /// <summary>
    /// Shown together with santaClickMe only once, the first time the Level1 cup is won, as tracked
    /// by the "istTime" preference.
    /// </summary>
    public GameObject extraCamera;
    public GameObject santaClickMe;
    public GameObject rallyCom;
    public GameObject raceComp;
    public static MYSceneManager instance;
    [Header("Text")]
    public Text lapsDetail;
    public Text playerPosText;
    public Text raceCompText;
    public Text lapCompPlayerPosText;
    public Text cashText;
    [Header("Texts : ")]
    [Tooltip("Runtime Topper Position")]
    public Text[] sidePositionPanelText, finalRecordText;

    [Header("GameObject : ")]
    public GameObject lapCompleteGoUI, gamePlayGUI, gameOverGUI;
    [Tooltip("Game Pause Dialog")]
    public GameObject pauseDialog;
    [Tooltip("Initialize at Runtime")]
    public GameObject playerGO;

    [Header("GameObjects : ")]
    [Tooltip("E/D according to laps")]
    public GameObject[] laps_Car;
    [Tooltip("E/D diff. lvl go acc. to lap_id (waypoint, lvl boundary etc)")]
    public GameObject[] levels_GO;
    [Tooltip("Runtime get for position calculation and stop at End")]
    public GameObject[] opponentCar_GO;
    [Tooltip("PlayerCar for initialize")]
    public GameObject[] PlayerCar_GO;
    [Tooltip("PlayerCar Position for initialize")]
    public GameObject[] PlayerCar_Pos;

    /// <summary>
    /// Current race number, 1 to 4, in Level1 (id) and Level2 (id2). After Awake neither is 0.
    /// </summary>
    int id, id2;

    /// <summary>
    /// Win tallies after race 4: element 0 counts the player's wins, elements 1 and 2 count the two
    /// opponents' wins. The counts are added to whatever the array already holds.
    /// </summary>
    public int[] record;
    int playerCarPositionIndex;
    /// <summary>
    /// These flags are static, so they stay set across scene loads. Awake clears the complete and
    /// pause flags and Start clears the fail flag, so every load begins in the racing state.
    /// </summary>
    public static bool levelCompleteBool, pauseBool, levelFailBool;
    public AudioSource bgMusic;
    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AdsManager.Instance.hideBanner();
        }

        Time.timeScale = 1;
        // A saved value of 0 means no race is in progress, either on first play or after a cup has
        // been reset.
        id = PlayerPrefs.GetInt("lapID");
        id2 = PlayerPrefs.GetInt("lap2ID");


        // Starting a fresh cup at race 1 also clears the four per-race finished flags, which Start
        // checks before resetting a won cup.
        if (id == 0) {
            id++;
            PlayerPrefs.SetInt("lapp1", 0);
            PlayerPrefs.SetInt("lapp2", 0);
            PlayerPrefs.SetInt("lapp3", 0);
            PlayerPrefs.SetInt("lapp4", 0);
        }            
        else
        {
            id = PlayerPrefs.GetInt("lapID");
        }
        if (id2 == 0)
        {
            // Level2 starts again at race 1 when nothing is saved. It has no per-race flags to
            // clear.
            id2++;
        }
        else
        {
            id2 = PlayerPrefs.GetInt("lap2ID");
        }




        if (Application.loadedLevelName.Equals("Level2"))
        {
         
                if (id2 == 1)
                {
                    // Level2 only turns its race's object on and leaves the others as they are in
                    // the scene. Values outside 1 to 4 turn nothing on.
                    levels_GO[0].SetActive(true);//1
                }
                else if (id2 == 2)
                {
                    levels_GO[1].SetActive(true);//2
                }
                else if (id2 == 3)
                {
                    levels_GO[2].SetActive(true);//3
                }
                else if (id2 == 4)
                {
                    levels_GO[3].SetActive(true);//4
                }
            
        }
        if (Application.loadedLevelName.Equals("Level1"))
        {
            if (id == 1)
            {
                // Races 1 to 3 show the raceComp object and race 4 shows rallyCom. Each race turns
                // on only its own opponent pair and track object.
                raceComp.SetActive(true);
                laps_Car[0].SetActive(true);
                laps_Car[1].SetActive(true);
                laps_Car[2].SetActive(false);
                laps_Car[3].SetActive(false);
                laps_Car[4].SetActive(false);
                laps_Car[5].SetActive(false);
                laps_Car[6].SetActive(false);
                laps_Car[7].SetActive(false);

                //1
                levels_GO[0].SetActive(true);
                levels_GO[1].SetActive(false);
                levels_GO[2].SetActive(false);
                levels_GO[3].SetActive(false);
            }
            else if (id == 2)
            {
                raceComp.SetActive(true);
                laps_Car[0].SetActive(false);
                laps_Car[1].SetActive(false);
                laps_Car[2].SetActive(true);
                laps_Car[3].SetActive(true);
                laps_Car[4].SetActive(false);
                laps_Car[5].SetActive(false);
                laps_Car[6].SetActive(false);
                laps_Car[7].SetActive(false);
                //2

                levels_GO[0].SetActive(false);
                levels_GO[1].SetActive(true);
                levels_GO[2].SetActive(false);
                levels_GO[3].SetActive(false);
            }
            else if (id == 3)
            {
                raceComp.SetActive(true);
                laps_Car[0].SetActive(false);
                laps_Car[1].SetActive(false);
                laps_Car[2].SetActive(false);
                laps_Car[3].SetActive(false);
                laps_Car[4].SetActive(true);
                laps_Car[5].SetActive(true);
                laps_Car[6].SetActive(false);
                laps_Car[7].SetActive(false);
                //3
                levels_GO[0].SetActive(false);
                levels_GO[1].SetActive(false);
                levels_GO[2].SetActive(true);
                levels_GO[3].SetActive(false);
            }
            else if (id == 4)
            {
                rallyCom.SetActive(true);
                laps_Car[0].SetActive(false);
                laps_Car[1].SetActive(false);
                laps_Car[2].SetActive(false);
                laps_Car[3].SetActive(false);
                laps_Car[4].SetActive(false);
                laps_Car[5].SetActive(false);
                laps_Car[6].SetActive(true);
                laps_Car[7].SetActive(true);
                //4
                levels_GO[0].SetActive(false);
                levels_GO[1].SetActive(false);
                levels_GO[2].SetActive(false);
                levels_GO[3].SetActive(true);
            }
            else
            {
                //1
                levels_GO[0].SetActive(true);
            }
        }
  
        // Awake has already forced id and id2 to at least 1, so this reads "Laps : 1 / 4" to "Laps :
        // 4 / 4" for the current race of the cup.
        lapsDetail.text = "Laps : " + (Application.loadedLevelName.Equals("Level2") ? id2 : id) + " / 4";

        playerGO = GameObject.FindGameObjectWithTag("Player");
        
        if (Application.loadedLevelName.Equals("Level1"))
            playerCarPositionIndex = id - 1;
        else
           playerCarPositionIndex =id2 - 1;

        // The spawned car replaces whatever object the tag search found, and this clone is the car
        // that lapCompelte later stops.
        playerGO = Instantiate(PlayerCar_GO[PlayerPrefs.GetInt("CounterPrefs")], PlayerCar_Pos[playerCarPositionIndex].transform.position, PlayerCar_Pos[playerCarPositionIndex].transform.rotation);

        if (FindObjectOfType<RCC_Camera>())
        {
            // The camera must follow the spawned car and not a car that was already in the scene.
            FindObjectOfType<RCC_Camera>().SetPlayerCar(playerGO);
        }
        if (GameObject.FindGameObjectsWithTag("computerCAr") != null)
        {
            // Both pospanelText_Fun and lapCompelte read this array by index.
            opponentCar_GO = GameObject.FindGameObjectsWithTag("computerCAr");
        }

        if (Application.loadedLevelName.Equals("Level1"))
            InvokeRepeating("pospanelText_Fun", 2, 1);

        levelCompleteBool = false;
        pauseBool = false;

        

    }

    void Start()
    {
      

        // A "BG" value of 0 means music is on, and any other value mutes it.
        if (PlayerPrefs.GetInt("BG") == 0)
        {
            bgMusic.mute = false;
        }
        else
        {
            bgMusic.mute = true;
        }





        if (Application.platform == RuntimePlatform.Android)
        {
            AdsManager.Instance.hideBanner();
        }

        // The instance is assigned in Start rather than Awake, so code that reaches it earlier
        // does not find this object.
        instance = this;

        // Once the cup has been won and its race 4 finished, lapID and the per-race flags are reset
        // so the next cup starts again at race 1. A race 4 not yet finished is left to be played.
        if ((PlayerPrefs.GetInt("LevelComplete") == 1) && (PlayerPrefs.GetInt("lapID") == 4) && (PlayerPrefs.GetInt("lapp4") == 1))
        {
            PlayerPrefs.SetInt("lapID", 0);
            PlayerPrefs.SetInt("lapp1", 0);
            PlayerPrefs.SetInt("lapp2", 0);
            PlayerPrefs.SetInt("lapp3", 0);
            PlayerPrefs.SetInt("lapp4", 0);
        }

         AudioListener.volume = 1;
         levelFailBool = false;





    }


    /// <summary>
    /// Writes names into ranking slots 0 to 2 by finishing place: first the player, using
    /// posManager.playerPos, then opponent 0, then opponent 1, each using its computerCarNumber. If
    /// two racers report the same place, the one written later wins the slot. A slot that no racer
    /// claims keeps its old text.
    /// </summary>
    public void pospanelText_Fun()
    {
        // Stops updating once the race is over, so the final ranking stays on screen.
        if (levelCompleteBool)
            return;

        if (Application.loadedLevelName.Equals("Level2"))
            return;



        if (posManager.playerPos == 1)
        {
            sidePositionPanelText[0].text = PlayerPrefs.GetString("Player Name");
        }
        else if (posManager.playerPos == 2)
        {
            sidePositionPanelText[1].text = PlayerPrefs.GetString("Player Name");
        }
        else if (posManager.playerPos == 3)
        {
            sidePositionPanelText[2].text = PlayerPrefs.GetString("Player Name");
        }
        if (opponentCar_GO[0].GetComponent<computerCarPos>().computerCarNumber == 1)
        {
            sidePositionPanelText[0].text = " JOHN";
        }
        else if (opponentCar_GO[0].GetComponent<computerCarPos>().computerCarNumber == 2)
        {
            sidePositionPanelText[1].text = " JOHN";
        }

        if (opponentCar_GO[0].GetComponent<computerCarPos>().computerCarNumber == 3)
        {
            sidePositionPanelText[2].text = " JOHN";
        }



        if (opponentCar_GO[1].GetComponent<computerCarPos>().computerCarNumber == 1)
        {
            sidePositionPanelText[0].text = " MIKE";
        }
        else if (opponentCar_GO[1].GetComponent<computerCarPos>().computerCarNumber == 2)
        {
            sidePositionPanelText[1].text = " MIKE";
        }

        if (opponentCar_GO[1].GetComponent<computerCarPos>().computerCarNumber == 3)
        {
            sidePositionPanelText[2].text = " MIKE";
        }
    }
    void Update()
    {
        // Frozen when the race finishes, leaving the final position visible behind the result
        // panel.
        if (!levelCompleteBool)
        {
            playerPosText.text = "Position : " + posManager.playerPos.ToString() + "/3";
        }

       
       
        if (Input.GetKeyDown(KeyCode.Escape))
            PauseFun();

    }



    /// <summary>
    /// Toggles pause. It is ignored after the race completes or fails, so the result or fail screen
    /// cannot be hidden by the pause dialog.
    /// </summary>
    public void PauseFun()
    {

        if (!levelCompleteBool && !levelFailBool)
        {
            // Pausing sets timeScale to 0, so gameplay stops while this script's Update keeps
            // polling Escape, which lets the same key resume.
            pauseBool = !pauseBool;

            if (pauseBool)
            {
                pauseDialog.SetActive(true);
                gamePlayGUI.SetActive(false);
                AudioListener.volume = 0;
                Time.timeScale = 0;
                AdsManager.Instance.showUnityAdmob();
                AdsManager.Instance.showBanner();
            }
            else
            {
                pauseDialog.SetActive(false);
                gamePlayGUI.SetActive(true);
                Time.timeScale = 1;
                AudioListener.volume = 1;
                AdsManager.Instance.hideBanner();
            }
        }
    }

    public void restartBtnClick()
    {
        // Time can be frozen by pause or by failure, so it is restored before the scene reloads.
        Time.timeScale = 1;
      

        AdsManager.Instance.hideBanner();

        // Reloads the current scene. Its Awake then reads the same saved race number, so the same
        // race is replayed.
        Application.LoadLevel(Application.loadedLevel);
    }



    public void menuBtnClick()
    {
        Application.LoadLevel("Menu");
    }

    public void gameFailFun()
    {
        Time.timeScale = 0;
        AudioListener.volume = 0;
        // levelFailBool makes PauseFun ignore input, so the pause dialog cannot cover the fail
        // screen.
        levelFailBool = true;
        gameOverGUI.SetActive(true);
        gamePlayGUI.SetActive(false);
        AdsManager.Instance.showHeyzapUnity();   
        AdsManager.Instance.showBanner();
    }




    /// <summary>
    /// Guarded by levelCompleteBool, so the payout and saving happen at most once per scene load
    /// even when called again.
    /// </summary>
    public void lapCompelte()
    {

        

        if (!levelCompleteBool)
        {
            if (Application.loadedLevelName.Equals("Level1"))
            {
                

                // The reward is based on the saved lapID rather than id. Races 1 to 3 pay 200 and
                // race 4 pays 500. On a fresh cup the saved value is 0, so the first race pays
                // 200.
                if (PlayerPrefs.GetInt("lapID") != 4)
                {
                    cashText.text = "Cash : " + 200 + "$";
                    PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 200);
                }

                if (PlayerPrefs.GetInt("lapID") == 4)
                {
                   

                    cashText.text = "Cash : " + 500 + "$";
                    PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 500);
                }
            }

            if(Application.loadedLevelName.Equals("Level2"))
            {
              
                // Every Level2 race pays 220. Finishing race 4 also sets both Level2 completion
                // flags, and no win count is needed.
                cashText.text = "Cash : " + 220 + "$";
                PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 220);

                if (id2 == 4 && Application.loadedLevelName.Equals("Level2"))
                {
                    PlayerPrefs.SetInt("Level2Complete",1);
                    PlayerPrefs.SetInt("Level_2_Complete",1);

                }

            }





            // Setting this flag freezes the position text and the ranking panel and blocks pause
            // and any further calls.
            levelCompleteBool = true;
            

            // Shows the race number from the scene's own counter, for example "Race 3 Complete".
            raceCompText.text = "Race " + (Application.loadedLevelName.Equals("Level2") ? id2 : id) + " Complete";
            lapCompPlayerPosText.text = "PlayerPos : " + posManager.playerPos.ToString() + "/ 3";


            lapCompleteGoUI.SetActive(true);
            gamePlayGUI.SetActive(false);

            playerGO.GetComponent<RCC_CarControllerV3>().canControl = false;

            if (Application.loadedLevelName.Equals("Level1"))
            {


                // Turns off AI driving, stops the car's coroutines and freezes every opponent's
                // rigidbody so nothing keeps moving behind the result screen.
                for (int i = 0; i <= opponentCar_GO.Length - 1; i++)
                {
                    opponentCar_GO[i].GetComponent<RCC_AICarController>().enabled = false;
                    opponentCar_GO[i].GetComponent<RCC_CarControllerV3>().canControl = false;
                    opponentCar_GO[i].GetComponent<RCC_CarControllerV3>().StopAllCoroutines();
                    opponentCar_GO[i].GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                }

                // Results are stored per race under keys built from the race number. In race 2,
                // for example, they go to "Lap2playerPos", "Lap2AIcar1" and "Lap2AIcar2", and the
                // race 4 tally reads them back.
                PlayerPrefs.SetInt("Lap" + id + "playerPos", posManager.playerPos);

                PlayerPrefs.SetInt("Lap" + id + "AIcar1", opponentCar_GO[0].GetComponent<computerCarPos>().computerCarNumber);
                PlayerPrefs.SetInt("Lap" + id + "AIcar2", opponentCar_GO[1].GetComponent<computerCarPos>().computerCarNumber);


                // Marks this race as finished. The "lapp4" flag is what allows Start to reset a
                // won cup.
                if (id == 1)
                {
                    PlayerPrefs.SetInt("lapp1", 1);
                }
                if (id == 2)
                {
                    PlayerPrefs.SetInt("lapp2", 1);
                }
                if (id == 3)
                {
                    PlayerPrefs.SetInt("lapp3", 1);
                }
                if (id == 4)
                {
                    PlayerPrefs.SetInt("lapp4", 1);
                }

                if (id == 4)
                {
                    // After race 4 the single-race position is hidden and the cup result is shown
                    // in its place.
                    lapCompPlayerPosText.gameObject.SetActive(false);
                    // Counts first places across races 1 to 4. Races that were never stored read
                    // as 0 and count for no one.
                    for (int i = 1; i <= 4; i++)
                    {
                        if (PlayerPrefs.GetInt("Lap" + i + "playerPos") == 1)
                        {
                            record[0]++;
                        }

                        if (PlayerPrefs.GetInt("Lap" + i + "AIcar1") == 1)
                        {
                            record[1]++;
                        }

                        if (PlayerPrefs.GetInt("Lap" + i + "AIcar2") == 1)
                        {
                            record[2]++;
                        }
                    }

                    // Winning the cup takes at least three first places. Wins in races 1, 2 and 4,
                    // for example, give a count of 3, which is a win, while two wins is a loss.
                    if (record[0] < 3)
                    {
                        print("You Lose  ! You need to Win atleast 3 Race");
                        finalRecordText[0].text = "You Lose  ! You need to Win atleast 3 Race";
                       
                        PlayerPrefs.SetInt("poi", 3);
                    }
                    else
                    {
                        finalRecordText[0].text = "You Win!!!!!!!!!!";
                        if (Application.loadedLevelName.Equals("Level1"))
                        {
                            PlayerPrefs.SetInt("LevelComplete", 1);
                            PlayerPrefs.SetInt("Level_1_Complete", 1);
                        }

                        // The bonus objects are shown only if extraCamera is assigned, and only on
                        // the first cup win.
                        if(extraCamera)
                            if(PlayerPrefs.GetInt("istTime")==0)
                            {
                                PlayerPrefs.SetInt("istTime", 1);
                                santaClickMe.SetActive(true);
                                extraCamera.SetActive(true);
                            }
                    }
                }
                else
                {
                    // Races 1 to 3 clear the cup result text so no earlier verdict is left on
                    // screen.
                    finalRecordText[0].text = string.Empty;
                }
            }


            if (GameObject.Find("mapCamera"))
                GameObject.Find("mapCamera").SetActive(false);


            AdsManager.Instance.showUnityAdmob();
            AdsManager.Instance.showBanner();

        }
    }


    /// <summary>
    /// Moves to the next race, capped at 4, saves it, and returns to the menu. The scene reads the
    /// saved value in Awake on its next load. Once Level1 is complete, race 4 saves 0 instead, so
    /// the next load starts a new cup.
    /// </summary>
    public void nextBTnClick()
    {
        print("Id : " + PlayerPrefs.GetInt("lapID"));

        if (Application.loadedLevelName.Equals("Level1"))
        {
            // Races 1 to 3 move on to the next race. At race 4 a won cup saves 0 so a new cup
            // begins, and an unwon cup stays at 4, so race 4 is played again.
            if (id < 4)
            {
                id = id + 1;
            }
            else if (PlayerPrefs.GetInt("LevelComplete") == 1)
            {
                id = 0;
            }
            PlayerPrefs.SetInt("lapID", id);
            SceneManager.LoadScene("Menu");
            PlayerPrefs.GetInt("lapID");
        }

        if (Application.loadedLevelName.Equals("Level2"))
        {
            if (id2 < 4)
            {
                // Level2 stops at race 4 and never wraps back to a new cup, so after that the last
                // race is replayed.
                id2 = id2 + 1;
            }
            PlayerPrefs.SetInt("lap2ID", id2);
            SceneManager.LoadScene("Menu");
            PlayerPrefs.GetInt("lap2ID");
        }



    }
}
