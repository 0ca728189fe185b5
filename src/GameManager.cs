/*
 * Runs one level's HUD, countdown, win and loss checks, pause panel and ad timing. Start copies
 * the inspector values bottle and bulletc into static counters, and Update then reads those
 * statics and the flags on Gun and Hit_Normal every frame. Update tests for loss before it tests
 * for a win, and it starts coroutines that show the result panels after a delay. Button handlers
 * pause, resume, reload the scene or swap in the next level prefab, and they restore
 * Time.timeScale as they go.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManager : MonoBehaviour

{
    public Text bullet;
    public Text bottletext;
    public Text  timertext;
    public int bottle;
    public float timercount;
    public int bulletc;
    /// <summary>
    /// Static so other classes can reach it without an instance; Start and nextlevel set it from
    /// the per-scene inspector value.
    /// </summary>
    public static int bulletcount;
    public static     int bottlecount=0;
    public GameObject Gameover;
    public GameObject Levelcomplete;
    public GameObject player;
    public GameObject Levelpause;
    public GameObject gunfirep;

    public AudioSource bottlehit;
    /// <summary>
    /// Recomputed every frame: true while none of the pause, complete or game-over panels is
    /// active.
    /// </summary>
    public static bool ispp;
    /// <summary>
    /// These counters let the ad coroutine start only on the first frame the loss or win branch
    /// runs.
    /// </summary>
    int gameovercount = 0;
    int completecount = 0;
    bool istimerrunning=true;
    int escapecount = 0;
    GameObject level;

    void Start()
    {
        ispp = false;
        Gun.iss = false;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        GameObject ad = Instantiate(Resources.Load<GameObject>("ad"));
        ad.name = "ad";
        istimerrunning = true;
        // Statics outlive a scene reload, so Start resets them for retry.
        bottlecount = bottle;
        bulletcount = bulletc;
        Gameover.SetActive(false);
        Levelcomplete.SetActive(false);
        Levelpause.SetActive(false);
        // Time.timeScale keeps its value across scene loads, so a pause left at 0 would otherwise
        // freeze the new scene.
        Time.timeScale = 1f;
        player.SetActive(true);
        Gun.isbullet = false;
        gunfirep.SetActive(false);
        Gun.isper = false;
    }



    IEnumerator iswaitad()
    {
        yield return new WaitForSeconds(1.5f);
        AdsCotroller.ShowAds();
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so these delays only elapse while timeScale is above 0.
    /// </summary>
    IEnumerator iswaitgameover()
    {
        istimerrunning = false;
        yield return new WaitForSeconds(1.8f);
        Gameover.SetActive(true);

    }
   
    IEnumerator ishideplayer()
    {

        yield return new WaitForSeconds(1f);
        player.SetActive(false);
    }


    IEnumerator iswaitlevelcomplete()
    {
        // This runs before the first yield, so the win branch in Update stops matching on the next
        // frame.
        istimerrunning = false;
        yield return new WaitForSeconds(1.5f);
        Levelcomplete.SetActive(true);


    }


    IEnumerator isdelygun()
    {
        yield return new WaitForSeconds(0.3f);
        gunfirep.SetActive(false);
        Gun.isper = false;
    }

    void Update()
    {

        // While Gun.isper stays set, a new isdelygun is started each frame, and the first one to
        // finish hides the flash after 0.3 s.
        if (Gun.isper)
        {
            gunfirep.SetActive(true);
            StartCoroutine(isdelygun());

        }

        if (Levelpause.activeSelf || Levelcomplete.activeSelf || Gameover.activeSelf)
        {
            ispp = false;
        }
        else
        {
            ispp = true;
        }

        // Escape is the Android back button. escapecount limits the ad to the first press until
        // Resume, home or nextlevel clears it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            escapecount++;
            if (Levelcomplete.activeSelf || Gameover.activeSelf)
            {

            }
            else
            {
                Time.timeScale = 0;
                Levelpause.SetActive(true);
                istimerrunning = false;
                if (escapecount == 1)
                {
                    AdsCotroller.ShowAds();
                }
            }
        }


        bullet.text = "" + bulletcount;
        // Floor drops the fraction, so 3.7 seconds left shows "3".
        timertext.text = Mathf.Floor(timercount).ToString();
        bottletext.text = bottlecount.ToString();
        if (istimerrunning)
        {
            // Opening a panel clears istimerrunning.
            timercount -= Time.deltaTime;

        }
       

        // The && operators bind tighter than ||, so any of three cases ends the level: the floored
        // timer reaches 0, or Gun.isbullet is set while a bullet or a bottle remains. For example,
        // 0.9 s left floors to 0 and counts as a loss.
        if (Mathf.Floor(timercount) <= 0 || Gun.isbullet && bulletcount >= 1 || Gun.isbullet && bottlecount >= 1)
        {

            gameovercount++;
            if (Levelcomplete.activeSelf)
            {

            }
            else
            {
                StartCoroutine(iswaitgameover());
                istimerrunning = false;
                Gun.isbullet = false;
                StartCoroutine(ishideplayer());
                // gameovercount is never reset here, so the ad is queued only once per scene load.
                if (gameovercount == 1)
                {
                    StartCoroutine(iswaitad());
                }
            }

        }

        
        else if (bottlecount == 0 && istimerrunning)
        {
            completecount++;
            StartCoroutine(iswaitlevelcomplete());
            Gameover.SetActive(false);
            StartCoroutine(ishideplayer());
            if(Gameover.activeSelf)
            {

            }
            else
            {
                Gameover.SetActive(false);
                if (completecount == 1)
                {
                    StartCoroutine(iswaitad());
                }
            }
        }
        else
        {
        }
        if(Hit_Normal.ishit)
        {
            // The sound plays when the pref is 1 or unset (default 1), and the flag is cleared so
            // each hit plays once.
            if(PlayerPrefs.GetInt("SOUND_MUTE",1)==1){
                bottlehit.Play();
            }
            Hit_Normal.ishit = false;
        }
    }

    public void home()
    {
        Time.timeScale = 1f;
        escapecount = 0;
        Application.LoadLevel(0);
    }
    public void retry()
    {
        // Reloading runs Start again, which resets counters, panels and timeScale.
        Application.LoadLevel(Application.loadedLevel);
        
    }

    public void nextlevel()
    {
        escapecount = 0;
        Time.timeScale = 1f;
        istimerrunning = true;
        bottlecount = bottle;
        Destroy(GameObject.Find("Lv" + LevelPick.lvv));
        Debug.Log(LevelPick.lvv);
       
        player.SetActive(true);


          // Saves progress only when the current level is at or past the stored Levelcc. For
          // example, with lvv 3 and Levelcc 3, both become 4, and "Prefabs/Lv 4" is loaded.
          if (LevelPick.lvv >= PlayerPrefs.GetInt("Levelcc", 0))
         {
            LevelPick.lvv++;
            PlayerPrefs.SetInt("Levelcc", LevelPick.lvv);
          level = Instantiate(Resources.Load<GameObject>("Prefabs/Lv " + LevelPick.lvv));
          // The name has no space, unlike the resource path, so it matches the Find call in the
          // next nextlevel.
          level.name = "Lv" + LevelPick.lvv;

          Debug.Log("Add");
         }
         
        else
           {   
             LevelPick.lvv++;
             level = Instantiate(Resources.Load<GameObject>("Prefabs/Lv " + LevelPick.lvv));
            level.name = "Lv" + LevelPick.lvv;

          }

    }
    

    /// <summary>
    /// Works like the Escape pause, but it shows the ad on every call.
    /// </summary>
    public void ispusegame()
    {
        if (Levelcomplete.activeSelf || Gameover.activeSelf)
        {

        }
        else
        {
            Time.timeScale = 0;
            Levelpause.SetActive(true);
            AdsCotroller.ShowAds();
            istimerrunning = false;
        }
        

    }
    IEnumerator isshowplayer()
    {
        
        yield return new WaitForSeconds(1f);
            player.SetActive(true);
        

    }

    public void Resume()
    {
        Time.timeScale = 1f;
        escapecount = 0;
        istimerrunning = true;
        Levelpause.SetActive(false);
    }
}
