/*
 * Runs the whole popcorn game in one MonoBehaviour. Update drains Babka's mood over time, mirrors
 * the counts and mood to the UI, checks for loss and win, and turns key releases of Q/W/E/O/P into
 * eat, throw and steal actions. Timed coroutines chain what follows. A throw spawns popcorn, flags
 * it for the mouse and makes Dedko distracted after a random delay, which opens the steal window.
 * Shared flags (cooldown, stealReady, pukanecReadyForMouse, dedkoDistracted) gate which actions
 * are allowed, and mostly those coroutines reset them. Poses change by switching which GameObject
 * of a set is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Mood added when Babka eats one, two or three popcorn with keys Q, W and E.
    /// </summary>
    public float jedenPukanecMood = 0.05f;
    public float dvaPukanceMood = 0.09f;
    public float triPukanceMood = 0.12f;

    private int babkaPukance;
    private int dedkoPukance;
    private int steal;
    /// <summary>
    /// Mood on a 0-100 scale: at or below 0 loses and 100 or more wins, so the start value of 50 is
    /// halfway.
    /// </summary>
    private float babkaNalada = 50;
    /// <summary>
    /// Mood lost per second; at the default of 2, a mood of 50 drains to 0 in 25 seconds without
    /// eating.
    /// </summary>
    public float naladovost = 2;
    /// <summary>
    /// Mood subtracted once for each failed steal.
    /// </summary>
    public float penalta = 0.15f;

    private float actTime; // Time delay before mouse attack
    /// <summary>
    /// Random delay of 0 to 2.5 s before Dedko becomes distracted after a throw.
    /// </summary>
    private float dedoReact;

    public bool dedkoDistracted = false; //Let Babka steal popcorn
    public bool pukanecInZone = false; // Babka can steal popcorn

    /// <summary>
    /// Set by a failed steal so AnimTimeDedo knows to start AnimTimeBaba, which restores Babka's
    /// hands and steal readiness.
    /// </summary>
    private bool dedoMad = false;
    /// <summary>
    /// True when a throw is allowed; a throw clears it and only MysReset sets it again, after the
    /// mouse has run.
    /// </summary>
    private bool cooldown = true;
    /// <summary>
    /// Blocks repeated P presses until AnimTimeBaba runs.
    /// </summary>
    private bool stealReady = true; 

    public GameObject pukanecPrefab;
    private GameObject puk; // Popcorn instance

    public GameObject babkaLavaRukaDefault;
    public GameObject babkaLavaRukaEat;
    public GameObject babkaLavaRUkaThrow;
    public GameObject babkaPravaRukaDefult;
    public GameObject babkaPravaRukaSteal;

    public GameObject dedoHlavaDefault;
    public GameObject dedoHlavaRage;
    public GameObject dedoHlavaDistract;

    public GameObject mys; // Mouse
    public GameObject popcornMidAir;

    /// <summary>
    /// Raised by WaitAwhile once the thrown popcorn lands; Update answers by starting MouseAttack,
    /// which lowers it at once.
    /// </summary>
    public bool pukanecReadyForMouse = false;

    public Text babkaPukanceText;
    public Text dedkoPukanceText;
    public Text babkaPlusText; // +1 text number
    public Text dedoMinusText; // -1 text number

    public Slider babkaMoodslider;

    public GameObject gameOverPanel;
    public GameObject youWinPanel;

    public Transform PopcornTrap; // Popcorn spawn position

    // Sounds
    private AudioSource audioSource;
    public AudioClip eating;
    public AudioClip whoosh;
    public AudioClip surprise;
    public AudioClip mad;
    public AudioClip grab;
    public AudioClip mouse;
    public AudioClip winSound;
    public AudioClip lostSound;
    public AudioClip failMusic;



    // Start is called before the first frame update
    void Start()
    {
        // Every sound shares this one AudioSource, so starting a new clip cuts off the one
        // playing.
        audioSource = GetComponent<AudioSource>();
        babkaPukance = 3;
        dedkoPukance = 66;
        dedoMad = false;
        dedkoDistracted = false;
        cooldown = true;
        stealReady = true;
    }

    // Update is called once per frame
    void Update()
    {
        // MouseAttack clears the flag before its first yield, so each throw starts only one attack
        // coroutine.
        if (pukanecReadyForMouse == true)
        {
            StartCoroutine(MouseAttack());
        }

        Debug.Log("babkin happines je " + babkaNalada);
        // The rate is per second, so the decay does not depend on frame rate.
        babkaNalada = babkaNalada - naladovost * Time.deltaTime;


        // The slider takes 0-1, so a mood of 50 shows as 0.5.
        babkaMoodslider.value = babkaNalada / 100;

        dedkoPukanceText.text = "" + dedkoPukance;
        babkaPukanceText.text = "" + babkaPukance;

        // These checks run every frame while the condition holds, so the panel stays on; its clip
        // starts only on the frame that shows the panel, so it plays through.
        if (babkaNalada <= 0 || babkaPukance < 0) // Game Over
        {
            babkaPukanceText.text = "";
            dedkoPukanceText.text = "";
            if (gameOverPanel.gameObject.activeSelf == false)
            {
                audioSource.clip = lostSound;
                audioSource.Play();
            }
            gameOverPanel.gameObject.SetActive(true);
        }

        if (babkaNalada >= 100) // Win Condition
        {
            if (youWinPanel.gameObject.activeSelf == false)
            {
                audioSource.clip = winSound;
                audioSource.Play();
            }
            youWinPanel.gameObject.SetActive(true);
        }

        // Eating only needs at least one popcorn. With 1 left, E leaves -2, and the babkaPukance <
        // 0 check ends the game on the next frame.
        if (Input.GetKeyUp(KeyCode.Q) && babkaPukance > 0) // 1 pukanec
        {
            audioSource.clip = eating;
            audioSource.Play();
            dedoMinusText.text = "- 1";
            babkaNalada = babkaNalada + jedenPukanecMood;            
            babkaPukance -= 1;
            // Running out sets mood to 0, so eating the last popcorn ends the game on the next
            // frame.
            if(babkaPukance <= 0)
            {
                babkaNalada = 0;
            }
            //Animacia
            babkaLavaRukaDefault.gameObject.SetActive(false);
            // Eat pose; AnimTimeBaba switches back to the default hand after 1 s.
            babkaLavaRukaEat.gameObject.SetActive(true);
            babkaLavaRUkaThrow.gameObject.SetActive(false);
            
            // Clears the "- N" text after 1 s.
            StartCoroutine(TurnOffStealText());
            StartCoroutine(AnimTimeBaba());

        }
        if (Input.GetKeyUp(KeyCode.W) && babkaPukance > 0) // 2 pukance
        {
            audioSource.clip = eating;
            audioSource.Play();
            dedoMinusText.text = "- 2";

            babkaNalada = babkaNalada + dvaPukanceMood;

            babkaPukance -= 2;
            if (babkaPukance <= 0)
            {
                babkaNalada = 0;
            }
            //Animacia
            babkaLavaRukaDefault.gameObject.SetActive(false);
            babkaLavaRukaEat.gameObject.SetActive(true);
            babkaLavaRUkaThrow.gameObject.SetActive(false);
            
            StartCoroutine(TurnOffStealText());
            StartCoroutine(AnimTimeBaba());

        }
        if (Input.GetKeyUp(KeyCode.E) && babkaPukance > 0) // 3 pukance
        {
            audioSource.clip = eating;
            audioSource.Play();
            dedoMinusText.text = "- 3";

            babkaNalada = babkaNalada + triPukanceMood;
            babkaPukance -= 3;
            if (babkaPukance <= 0)
            {
                babkaNalada = 0;
            }
            //Animacia
            babkaLavaRukaDefault.gameObject.SetActive(false);
            babkaLavaRukaEat.gameObject.SetActive(true);
            babkaLavaRUkaThrow.gameObject.SetActive(false);
            
            StartCoroutine(TurnOffStealText());
            StartCoroutine(AnimTimeBaba());

        }

        // A throw needs a popcorn, no popcorn still waiting for the mouse, and the cooldown from
        // the last throw to have ended.
        if (Input.GetKeyUp(KeyCode.O) && babkaPukance > 0 && pukanecReadyForMouse == false && cooldown == true) // uhodenie
        {
            audioSource.clip = whoosh;
            audioSource.Play();
            babkaPukance -= 1;
            dedoMinusText.text = "-1";

            //Animacia
            babkaLavaRukaDefault.gameObject.SetActive(false);
            babkaLavaRUkaThrow.gameObject.SetActive(true);
            babkaLavaRukaEat.gameObject.SetActive(false);
            popcornMidAir.gameObject.SetActive(true);


            // Cooldown stays off through WaitAwhile (0.5 s), the mouse delay (0-2 s) and MysReset
            // (1.2 s), so throws are at least 1.7 s apart.
            cooldown = false;
            StartCoroutine(TurnOffStealText());
            StartCoroutine(WaitAwhile()); //cooldown
            StartCoroutine(AnimTimeBaba());
        }
        // Succeeds only inside the 2 s window that DedoReaction opens and DedoDistractTime closes.
        if (Input.GetKeyUp(KeyCode.P) && dedkoDistracted == true && stealReady == true) // kradnutie
        {
            audioSource.clip = grab;
            audioSource.Play();
            stealReady = false;
            // Integer Random.Range excludes its maximum, so 2, 3 or 4 popcorn move from Dedko to
            // Babka.
            int steal = Random.Range(2, 5);

            babkaPukance = babkaPukance + steal;
            dedkoPukance = dedkoPukance - steal;
            babkaPlusText.text = "+" + steal.ToString();
            dedoMinusText.text = "-" + steal.ToString();

            babkaPravaRukaDefult.gameObject.SetActive(false);
            babkaPravaRukaSteal.gameObject.SetActive(true);

            StartCoroutine(TurnOffStealText());
            StartCoroutine(AnimTimeBaba());
        }
        else if (Input.GetKeyUp(KeyCode.P) && dedkoDistracted == false && stealReady == true) // kradnutie FAIL
        {
            // After a failed steal, stealReady stays false until AnimTimeDedo (1 s) and then
            // AnimTimeBaba (another 1 s) finish, about 2 s in all.
            audioSource.clip = mad;
            audioSource.Play();
            dedoMinusText.text = "FAIL!";
            stealReady = false;
            babkaNalada = babkaNalada - penalta;
            dedoMad = true;

            babkaPravaRukaDefult.gameObject.SetActive(false);
            babkaPravaRukaSteal.gameObject.SetActive(true);

            dedoHlavaDefault.gameObject.SetActive(false);
            dedoHlavaRage.gameObject.SetActive(true);
            dedoHlavaDistract.gameObject.SetActive(false);

            StartCoroutine(TurnOffStealText());
            StartCoroutine(AnimTimeDedo());
        }
    }
    private void DedoDistrated()
    {
        StartCoroutine(DedoReaction());
    }
    /// <summary>
    /// Half a second after a throw, hides the airborne popcorn, spawns the landed one at
    /// PopcornTrap, flags it for the mouse and starts Dedko's distraction.
    /// </summary>
    IEnumerator WaitAwhile()
    {
        yield return new WaitForSeconds(0.5f);
        popcornMidAir.gameObject.SetActive(false);
        puk = Instantiate(pukanecPrefab, PopcornTrap.position, PopcornTrap.rotation);
        pukanecReadyForMouse = true;
        DedoDistrated();
        
    }

    IEnumerator DedoReaction()
    {
        // Float overload, so any delay from 0 to 2.5 s.
        dedoReact = Random.Range(0f, 2.5f);
        yield return new WaitForSeconds(dedoReact);
        audioSource.clip = surprise;
        audioSource.Play();
        dedkoDistracted = true;
        dedoHlavaDistract.gameObject.SetActive(true);
        dedoHlavaDefault.gameObject.SetActive(false);
        dedoHlavaRage.gameObject.SetActive(false);


        StartCoroutine(DedoDistractTime());
    }

    /// <summary>
    /// The mouse jumps in after a delay and removes the popcorn; MysReset then moves it back and
    /// allows throwing again.
    /// </summary>
    IEnumerator MouseAttack()
    {
        pukanecReadyForMouse = false;
        // Integer Range(0, 3) gives whole seconds only: 0, 1 or 2.
        actTime = Random.Range(0, 3);
        yield return new WaitForSeconds(actTime);
        audioSource.clip = mouse;
        audioSource.Play();
        mys.gameObject.transform.position = (new Vector3(-0.27f, -0.01f, 0));
        Destroy(puk);

        StartCoroutine(MysReset());
    }

    /// <summary>
    /// Clears both floating texts 1 s after any action.
    /// </summary>
    IEnumerator TurnOffStealText()
    {
        yield return new WaitForSeconds(1f);
        babkaPlusText.text = "";
        dedoMinusText.text = "";
    }

    IEnumerator MysReset()
    {
        yield return new WaitForSeconds(1.2f);
        mys.gameObject.transform.position = (new Vector3(0.92f, -0.01f, 0));
        cooldown = true;
    }

    /// <summary>
    /// Restores both hands to default and is the only place after Start that sets stealReady back
    /// to true.
    /// </summary>
    IEnumerator AnimTimeBaba()
    {
        yield return new WaitForSeconds(1f);
        //Animacia
        babkaLavaRukaDefault.gameObject.SetActive(true);
        babkaLavaRukaEat.gameObject.SetActive(false);
        babkaLavaRUkaThrow.gameObject.SetActive(false);

        babkaPravaRukaDefult.gameObject.SetActive(true);
        babkaPravaRukaSteal.gameObject.SetActive(false);
        stealReady = true;

    }

    /// <summary>
    /// Ends the distraction after 2 s; if Babka has exactly 0 popcorn then, mood drops to 0 and the
    /// game is lost.
    /// </summary>
    IEnumerator DedoDistractTime()
    {
        yield return new WaitForSeconds(2f);
        dedoHlavaDistract.gameObject.SetActive(false);
        dedoHlavaDefault.gameObject.SetActive(true);
        dedoHlavaRage.gameObject.SetActive(false);
        
        if (babkaPukance == 0)
        {
            audioSource.clip = lostSound;
            audioSource.Play();
            babkaNalada = 0;
        }
        dedkoDistracted = false;
    }

    /// <summary>
    /// Returns Dedko's head to default 1 s after a failed steal; if he is still distracted, it
    /// starts another DedoDistractTime, giving a new 2 s window.
    /// </summary>
    IEnumerator AnimTimeDedo()
    {
        yield return new WaitForSeconds(1.0f);

        dedoHlavaDefault.gameObject.SetActive(true);
        dedoHlavaDistract.gameObject.SetActive(false);
        dedoHlavaRage.gameObject.SetActive(false);

        if(dedoMad == true)
        {
            StartCoroutine(AnimTimeBaba());
            dedoMad = false;
        }
        if(dedkoDistracted == true)
        {
            StartCoroutine(DedoDistractTime());
        }
    }
}
