/*
 * Runs a menu scene with a three-page intro that ends on a gift-purchase panel, and a coin balance
 * stored in PlayerPrefs under "TotalCoins" and shown in a text label. It also has buttons that
 * call methods on the current Android activity to pay or to start the Game scene. Awake first
 * picks whether the intro or the three-button panel shows, from the static yincang flag. Start
 * then wires every listener and publishes this instance through Static, so other scripts can
 * change coins or open the buy dialog. BuyResult and Kaiguan1 take string codes, where "1" means
 * success or the mode without IsBlackBoxed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Begin : MonoBehaviour {
    public Button qiuxuanze_btn;
    public Button buyzuanshi;

    public GameObject Image_gift_buy;
    public GameObject QiuXuan_btn;
    public Text TotalCoinstext;
    public int totalCoins;
    public Button start_btn;

    /// <summary>
    /// Assigned only in Start, so a script that reads it before this object's Start sees null, or
    /// the value left from an earlier load.
    /// </summary>
    public static  Begin Static;
    public Button buy;
    public Button lingqu;
    public  GameObject FirstPage;
    public GameObject SecondPage;
    public GameObject ThirdPage;
    public Button NextPageButtonOne;
    public Button NextPageButtonTwo;
    public Button NextPageButtonThree;
    public Button gift_close;//关闭礼包
    public GameObject SangeAnniu_obj;
    public GameObject tishi1;
    /// <summary>
    /// Static, so the mode Kaiguan1 picks outlasts scene reloads; only Kaiguan1 writes it.
    /// </summary>
    public static bool IsBlackBoxed;
    /// <summary>
    /// Read in Awake, where true shows the intro pages first; nothing here ever sets it to false.
    /// </summary>
    public static bool yincang=true;
    // Start is called before the first frame update
    void Start() {
        gift_close.onClick.AddListener(() => {
         Image_gift_buy.SetActive(false);
            SangeAnniu_obj.SetActive(true);
        });
        // The pages chain one, two, three, then the gift panel; each button only hides its own
        // page and shows the next.
        NextPageButtonOne.onClick.AddListener(() => {
            FirstPage.SetActive(false);
            SecondPage.SetActive(true);
        });
        NextPageButtonTwo.onClick.AddListener(() => {
            SecondPage.SetActive(false);
            ThirdPage.SetActive(true);
        });

        NextPageButtonThree.onClick.AddListener(() => {
            ThirdPage.SetActive(false);
            Image_gift_buy.SetActive(true);

        });
        UpdateCoins();
        Static = this;
        qiuxuanze_btn.onClick.AddListener(() => {
            QiuXuan_btn.SetActive(true);
        });
        buyzuanshi.onClick.AddListener(() => {
            Image_gift_buy.SetActive(true);
        });
        buy.onClick.AddListener(() => {
            // Calls doPay with argument 1 on the current Unity Android activity; no coins are
            // added here, since BuyResult grants them only on state "1".
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                     jo.Call("doPay", 1);
                }
            }
        });
        // Makes the same call as buy; Kaiguan1 decides which of the two buttons is visible.
        lingqu.onClick.AddListener(() => {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("doPay", 1);
                }
            }
        });
        start_btn.onClick.AddListener(()=> {
            // LoadScene without async takes effect at the next frame, so the kaiguan2 call below
            // still runs from this scene.
            SceneManager.LoadScene("Game");
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("kaiguan2");
                }
            }
        });
       
     
    }
    /// <summary>
    /// Awake runs before Start, so the page choice is fixed before any listener is wired.
    /// </summary>
    private void Awake()
    {
        if (yincang)
        {
            FirstPage.SetActive(true);
            SangeAnniu_obj.SetActive(false);

        }
        else
        {
            FirstPage.SetActive(false);
            SangeAnniu_obj.SetActive(true);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
   public void UpdateCoins()
    {
        // A missing key reads as 0; the field and the label are both refreshed from the stored
        // value.
        totalCoins = PlayerPrefs.GetInt("TotalCoins", 0);
        TotalCoinstext.text = "" + PlayerPrefs.GetInt("TotalCoins", 0);
    }
    public  void AddCoins(int AddingCoins)
    {
        // Negative amounts subtract with no lower bound here, so callers check the balance first;
        // for example, Close checks for 100 before calling AddCoins(-100).
        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) + AddingCoins);
        UpdateCoins();
    }
    /// <summary>
    /// Identical to AddCoins: it changes the coin balance, not a ball count.
    /// </summary>
    public void AddBall(int AddingCoins)
    {
        PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins", 0) + AddingCoins);
        UpdateCoins();
    }

    public void ShowBuyDialog()
    {
        Image_gift_buy.SetActive(true);
    }

    /// <summary>
    /// On "1" the balance rises by 450, so 50 becomes 500, and the panel closes; any other state
    /// changes nothing.
    /// </summary>
    public void BuyResult(string state)
    {
        if (state == "1")
        {
            SangeAnniu_obj.SetActive(true);
            Static.AddCoins(450);

            Image_gift_buy.SetActive(false);
        }

    }
    /// <summary>
    /// Code "1" clears IsBlackBoxed and shows buy; any other code sets it and shows lingqu and
    /// tishi1 instead.
    /// </summary>
    public void Kaiguan1(string code)
    {
        if (code == "1")
        {
            IsBlackBoxed = false;
        }
        else
        {
            IsBlackBoxed = true;
        }

        if (IsBlackBoxed)
        {
            buy.gameObject.SetActive(false);
            lingqu.gameObject.SetActive(true);
            tishi1.SetActive(true);

        }
        else
        {
            buy.gameObject.SetActive(true);
            lingqu.gameObject.SetActive(false);
            tishi1.SetActive(false);
        }

    }
}
