/*
 * Runs the main menu. It picks a random background, preloads the LevelMenu scene with activation
 * held back, and each frame eases the buttons, plane, court and title toward fixed targets.
 * Tapping this object while time runs fades the hand sprites out and makes them fall. When its
 * trigger meets an object tagged Goal, the preloaded scene is allowed to activate. The credits
 * button pauses time, and CloseCredits resumes it.
 */
using Facebook.Unity;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MainMenuScript : MonoBehaviour
{
    [SerializeField]
    Sprite[] BG;
    public GameObject[] hand;
    /// <summary>
    /// Shared by every hand sprite: it eases toward 1 until the ball is tapped, then toward 0.
    /// </summary>
    private float alpha = 0;

    public bool balltapped = false;

    public AsyncOperation Masync;

    public Vector3 PlanePos;

    public GameObject CreditsCanvas;

    private void Awake()
    {
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to
        // BG.Length-1.
        GameObject.FindGameObjectWithTag("BG").GetComponent<SpriteRenderer>().sprite = BG[UnityEngine.Random.Range(0,BG.Length)];
    }

    // Start is called before the first frame update
    void Start()
    {
        Masync = SceneManager.LoadSceneAsync("LevelMenu");
        // The loaded scene waits here until OnTriggerEnter2D sets this back to true.
        Masync.allowSceneActivation = false;

        FindObjectOfType<AudioManager>().AirStrikeShort.Play();
        FB.Init();
    }

    // Update is called once per frame
    void Update()
    {
        Buttons();
        Animations();

        if (balltapped == true)
        {
            // This step scales with deltaTime, so it stalls while credits hold timeScale at 0. At
            // alpha 1 with deltaTime 0.02, one frame gives 0.96.
            alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * 2f);
            for (int i = 0; i < hand.Length; i++)
            {
                hand[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
                hand[i].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            }
        }
        if (balltapped == false)
        {
            // A fixed factor per frame, so the fade-in speed follows the frame rate.
            alpha = Mathf.Lerp(alpha, 1, 0.05f);
            for (int i = 0; i < hand.Length; i++)
            {
                hand[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
            }
        }
    }

    private void Buttons()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A zero direction makes this a point test at the clicked world position.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (hit.collider != null)
            {
                if (hit.collider.name == "btnPrivacyPolicy" && Time.timeScale == 1)
                {
                    Application.OpenURL("");
                }
                if (hit.collider.name == "btnShare" && Time.timeScale == 1)
                {
                    FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=" + Application.identifier));
                }
                // The activeSelf check keeps a second click from reopening credits.
                if (hit.collider.name == "btnCredits" && Time.timeScale == 1 && CreditsCanvas.activeSelf == false)
                {
                    Time.timeScale = 0f;
                    CreditsCanvas.SetActive(true);
                }
            }
        }
    }

    private void Animations()
    {
        // Lerp with 0.08 closes 8% of the remaining gap each frame. It ignores timeScale, so these
        // motions continue during the credits pause.
        GameObject.Find("btnShare").transform.position = Vector3.Lerp(GameObject.Find("btnShare").transform.position, new Vector3(-1.16f, -3.80f, 0), 0.08f);
        GameObject.Find("btnPrivacyPolicy").transform.position = Vector3.Lerp(GameObject.Find("btnPrivacyPolicy").transform.position, new Vector3(-2.15f, -3.80f, 0), 0.08f);
        GameObject.Find("btnCredits").transform.position = Vector3.Lerp(GameObject.Find("btnCredits").transform.position, new Vector3(2.06f, -3.80f, 0f), 0.08f);
        // MoveTowards instead moves a constant 0.15 units per frame until it arrives.
        GameObject.Find("PowerPlane").transform.position = Vector3.MoveTowards(GameObject.Find("PowerPlane").transform.position, PlanePos, 0.15f);

        GameObject.Find("CourtP").transform.eulerAngles = Vector3.Lerp(GameObject.Find("CourtP").transform.eulerAngles, new Vector3(0,0,5),0.05f);
        GameObject.Find("Title").transform.localScale = Vector3.Lerp(GameObject.Find("Title").transform.localScale, new Vector3(0.9f, 0.9f, 0.9f), 0.5f); 
    }

    private void OnMouseDown()
    {
        if (Time.timeScale == 1)
        {
            balltapped = true;
            FindObjectOfType<AudioManager>().BallFall.Play();
            FindObjectOfType<AudioManager>().ButtonTap.Play();
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Goal")
        {
            Masync.allowSceneActivation = true;
        }
    }

    public void CloseCredits()
    {
        CreditsCanvas.SetActive(false);
        // Every tap check compares against exactly 1, so taps only work again after this resets
        // it.
        Time.timeScale = 1f;
    }
}
