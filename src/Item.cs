/*
 * Builds a grid of selectable entries at startup and tracks which one is picked for use. Start
 * instantiates AllCount copies of itemPrefab under grid, names each after its index and gives it
 * the sprite at that index. A click on an entry looks up a PlayerPrefs key equal to the entry's
 * name. A value of at least 1 shows shiyong_obj; otherwise asdasd is shown. Either way the entry's
 * index goes into the static id. Clicking shiyong_btn then copies id into the static pifuid and
 * hides shiyong_obj and QiuPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    /// <summary>
    /// Number of entries spawned. ItemSprites must hold at least this many sprites, because Start
    /// reads ItemSprites[i] for every i below AllCount.
    /// </summary>
    public int AllCount = 10;
    public GameObject asdasd;
    public GridLayoutGroup grid;
    public GameObject itemPrefab;
    public Sprite[] ItemSprites;
    string newName;
    /// <summary>
    /// Index of the most recently clicked entry. Being static, it is shared by every Item instance
    /// and keeps its value across scene loads until overwritten.
    /// </summary>
    public static int id=0;
    public Button shiyong_btn;
    public GameObject shiyong_obj;
    /// <summary>
    /// Receives id when shiyong_btn is clicked, so it keeps the last entry actually chosen for use,
    /// while id changes on every entry click.
    /// </summary>
    public  static int pifuid;
    public GameObject QiuPanel;
    static Dictionary<string, int> ab;
    static Dictionary<string, int> ac;
    // Start is called before the first frame update
    void Start()
    {
        // The use button commits the current selection. For example, clicking entry "3" and then
        // this button leaves pifuid at 3.
        shiyong_btn.onClick.AddListener(()=> {
            pifuid = id;
            shiyong_obj.SetActive(false);
            QiuPanel.SetActive(false);
        
        });
        for (int i = 0; i < AllCount; i++)
        {
            GameObject go = Instantiate(itemPrefab, grid.transform);
            // The name is the entry's index as a string. The click handler reads this name back
            // instead of capturing i, so the switch below depends on it.
            go.name = i+"";
            // If ItemSprites is shorter than AllCount, this throws IndexOutOfRangeException and
            // the remaining entries are never created.
            go.GetComponent<Image>().sprite= ItemSprites[i];
            go.GetComponent<Button>().onClick.AddListener(() => {
                //获取button的名字
               print(EventSystem.current.currentSelectedGameObject.name+"===");
                // Identifies the clicked entry through the EventSystem's selected object. Only
                // names "0" to "7" have cases, so with the default AllCount of 10, entries "8" and
                // "9" do nothing when clicked.
                switch (EventSystem.current.currentSelectedGameObject.name)
                {
                    case "0":
                        // A missing key reads as 0 and takes the else branch. A stored value of 1
                        // or more counts as available and shows shiyong_obj.
                        if (PlayerPrefs.GetInt("0", 0)  >=1)
                        {
                            asdasd.SetActive(false);
                            shiyong_obj.SetActive(true);
                            id = 0;
                       print("0000");
                        }
                        else
                        {
                            shiyong_obj.SetActive(false);
                            asdasd.SetActive(true);
                            // id is set even when the entry is unavailable, so a later shiyong_btn
                            // click would still copy this index into pifuid.
                            id = 0;
                        }
                        break;
                    // Cases "1" to "7" repeat the same check, each with its own PlayerPrefs key
                    // and index.
                    case "1":
                        if (PlayerPrefs.GetInt("1", 0) >= 1)
                        {
                            asdasd.SetActive(false);
                            print("11111");
                            shiyong_obj.SetActive(true);
                            id = 1;
                        }
                        else
                        {
                            shiyong_obj.SetActive(false);
                            asdasd.SetActive(true);
                            id =1;
                        }
                        break;
                    case "2":
                        if (PlayerPrefs.GetInt("2", 0) >= 1)
                        {
                            asdasd.SetActive(false);
                            shiyong_obj.SetActive(true);
                            id = 2;
                        }
                        else
                        {
                            id = 2;
                            asdasd.SetActive(true);
                            shiyong_obj.SetActive(false);
                        }
                        break;
                    case "3":
                        if (PlayerPrefs.GetInt("3", 0) >= 1)
                        {
                            asdasd.SetActive(false);
                            shiyong_obj.SetActive(true);
                            id = 3;
                        }
                        else
                        {
                            id = 3;
                            asdasd.SetActive(true);
                            shiyong_obj.SetActive(false);
                        }
                        break;
                    case "4":
                        if (PlayerPrefs.GetInt("4", 0) >= 1)
                        {
                            print(PlayerPrefs.GetInt("4", 0) + "=======PlayerPrefs.GetInt");
                            asdasd.SetActive(false);
                            shiyong_obj.SetActive(true);
                            id = 4;
                        }
                        else
                        {
                            id = 4;
                            asdasd.SetActive(true);
                            shiyong_obj.SetActive(false);
                        }
                        break;
                    case "5":
                        if (PlayerPrefs.GetInt("5", 0) >= 1)
                        {
                            asdasd.SetActive(false);
                            shiyong_obj.SetActive(true);
                            id = 5;
                        }
                        else
                        {
                            id = 5;
                            asdasd.SetActive(true);
                            shiyong_obj.SetActive(false);
                        }
                        break;
                    case "6":
                        if (PlayerPrefs.GetInt("6", 0) >= 1)
                        {
                            asdasd.SetActive(false);
                            shiyong_obj.SetActive(true);
                            id = 6;
                        }
                        else
                        {
                            id = 6;
                            asdasd.SetActive(true);
                            shiyong_obj.SetActive(false);
                        }
                        break;
                    case "7":
                        if (PlayerPrefs.GetInt("7", 0) >= 1)
                        {
                            asdasd.SetActive(false);
                            shiyong_obj.SetActive(true);
                            asdasd.SetActive(false);
                            id = 7;
                        }
                        else
                        {
                            // The last handled index. Entries named beyond "7" leave id and both
                            // panels unchanged.
                            id = 7;
                            asdasd.SetActive(true);
                            shiyong_obj.SetActive(false);
                        }
                        break;
                }
             
            });
        }
    }
  
    // Update is called once per frame
    void Update()
    {
        
    }
}
