/*
 * Lets the player spend 100 coins to unlock the ball skin selected through Item.id. qiubtn reveals
 * the unlock button and btn hides the panel. jiesuo_btn checks the "TotalCoins" balance and either
 * opens Begin's buy dialog or deducts the coins through Begin.Static and raises that ball's
 * counter. It depends on Begin.Static having been set by Begin.Start in the loaded scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Close : MonoBehaviour
{
    public Button btn;
    public Button qiubtn;
    public GameObject QiuPanel;

    public GameObject jiesuoBtn;
    public Button jiesuo_btn;
    public int UnlockCount;
    // Start is called before the first frame update

    void Start()
    {
        qiubtn.onClick.AddListener(()=> {
          jiesuoBtn.SetActive(true);
        });
        btn.onClick.AddListener(()=> {
            //回到主场景
            QiuPanel.SetActive(false);
        
        });
        jiesuo_btn.onClick.AddListener(()=> {
            // The balance must be at least 100: 99 gives -1, which opens the buy dialog and spends
            // nothing, while 100 goes through and leaves 0.
            if ((PlayerPrefs.GetInt("TotalCoins", 0) - 100) < 0)
            {
                //弹窗买钻石
                Begin.Static.ShowBuyDialog();
                return;
            }
            else {
            Begin.Static.AddCoins(-100);
            //解锁小皮肤.更新对应球的数量
            QiuPanel.SetActive(false);
            jiesuoBtn.SetActive(false);
            print(Item.id+"id");
                // Each ball id from 0 to 7 keeps its own PlayerPrefs count, using the id as the
                // key; an id outside that range has no case, so the 100 coins are spent and no
                // counter rises.
                switch (Item.id) {
                    case 0://黄色小球
                        PlayerPrefs.SetInt("0",PlayerPrefs.GetInt("0", 0)+1);
                        break;
                    case 1://棕色
                        PlayerPrefs.SetInt("1", PlayerPrefs.GetInt("1", 0) + 1);
                        break;
                    case 2:
                        PlayerPrefs.SetInt("2", PlayerPrefs.GetInt("2", 0) + 1);
                        break;
                    case 3:
                        PlayerPrefs.SetInt("3", PlayerPrefs.GetInt("3", 0) + 1);
                        break;
                    case 4:
                        PlayerPrefs.SetInt("4", PlayerPrefs.GetInt("4", 0) + 1);
                        break;
                    case 5:
                        PlayerPrefs.SetInt("5", PlayerPrefs.GetInt("5", 0) + 1);
                        break;
                    case 6:
                        PlayerPrefs.SetInt("6", PlayerPrefs.GetInt("6", 0) + 1);
                        break;
                    case 7:
                        PlayerPrefs.SetInt("7", PlayerPrefs.GetInt("7", 0) + 1);
                        break;
                }
            
            }
        
        });


    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
