/*
 * Drives a bouncing ball through a falling stack of rings. Start colours the ball from
 * Item.pifuid, wires the revive and retry buttons and lays down six or seven rings through
 * CreatBox. Update turns the cylinder from mouse or touch input, eases the camera toward the last
 * ring hit and adds three rings whenever the ball drops below pos. OnCollisionEnter decides the
 * bounce, a short pass-through state and death on blue segments. The trigger handlers shatter and
 * score the rings the ball falls into. While timeScale is 2, every WaitForSeconds and Time.time
 * gap passes in half the real time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = System.Object;
using Random = UnityEngine.Random;

public class Player : MonoBehaviour
{
    public Transform playerTransform;
    private Vector3 offset;
    public Rigidbody _rigidbody;
    /// <summary>
    /// Upward push applied by Adforce on each bounce, with ForceMode.Force.
    /// </summary>
    public int force;
    public GameObject Scale;
    /// <summary>
    /// Picked once in Start, from 1 to 9, and reused by every ring; the gaps still land at
    /// different places because each ring is spun to a random yaw.
    /// </summary>
    int gapIndex;
    public GameObject Cylinder;
    /// <summary>
    /// Ring that the next CreatBox stacks 3 units beneath; it starts as Scale and then follows each
    /// new ring.
    /// </summary>
    GameObject _currentScale;
    /// <summary>
    /// Cleared by Adforce and set again in OnCollisionExit, so one contact gives at most one kick.
    /// </summary>
    bool canBounce = true;
    Vector3 record;
    /// <summary>
    /// Ring last touched; it is null until the first collision, and until then Update returns
    /// early.
    /// </summary>
    GameObject currentTorus;
    private GameObject mainCamera;

    /// <summary>
    /// Height that triggers spawning: once the ball drops below it, Update builds three more rings.
    /// CreatBox sets it to the third ring of each batch.
    /// </summary>
    Vector3 pos;

    public Transform[] QuanArr;
    int ArrIndex;
    Queue<GameObject> quanQueue;

    Queue<GameObject> texiao_Image;

    public Button reviveButton,chongshi_Btn, start_btn;

    public GameObject background,backgroundOverlay;


    /// <summary>
    /// Set by Kaiguan2; it is false only when Kaiguan2 receives "1".
    /// </summary>
    public static bool IsPayRequired = false;

    public GameObject tishi2;
    private void Awake()
    {
        // Runs the game at double speed; death sets the scale to 0 and revive sets it back to 2.
        Time.timeScale = 2;
        quanQueue= new Queue<GameObject>();
        texiao_Image=new Queue<GameObject>();
    }

 

    // Use this for initialization
    float lastCollisionTime;
    public GameObject ScaleZhu;
    public int downforce;
    private Touch oldTouch1;
    private Touch oldTouch2;
    void Start()
    {
        // One of eight ball colours is chosen; any other value keeps the material's own colour.
        // Cases 1 and 2 divide all four channels by 255, so their alpha still ends at 1.
        switch (Item.pifuid)
        {

            case 0:
                GetComponent<MeshRenderer>().material.color =
                    new Color(70.0f / 255.0f, 170.0f / 255.0f, 200.0f / 255.0f, 1);
                break;
            case 1:
                GetComponent<MeshRenderer>().material.color= new Color(70f, 220f, 180f, 255f)/255f;
                break;
            case 2:
                
                GetComponent<MeshRenderer>().material.color = new Color(74f, 206f, 81f, 255f)/255f;
                break;
            case 3:
                GetComponent<MeshRenderer>().material.color = new Color(80f/255f, 220f / 255f, 200f / 255f, 1);
                break;
            case 4:
                GetComponent<MeshRenderer>().material.color = new Color(90f/255f, 80f / 255f, 180f / 255f, 1);
                break;
            case 5:
                GetComponent<MeshRenderer>().material.color = new Color(170f / 255f, 70f / 255f, 190f / 255f, 1);
                break;
            case 6:
                GetComponent<MeshRenderer>().material.color = new Color(219f/255f, 58f / 255f, 58f / 255f, 1);
                break;
            case 7:
                GetComponent<MeshRenderer>().material.color = new Color(220f / 255f, 190f / 255f, 50f / 255f, 1);
                break;
        }

     
        lastCollisionTime = Time.time;
        // Calls doPay with 2 on the current Android activity; the ball is put back in play later
        // by Buy_Fuhuo_CallBack with "1".
        reviveButton.onClick.AddListener(()=>
                                      {
                                          using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                                          {
                                              using (AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
                                              {
                                                  jo.Call("doPay", 2);
                                              }
                                          }
                                      }
        );
        // LoadScene takes effect at the end of the frame, so the static flag set after it is
        // already in place when the Begin scene runs.
        chongshi_Btn.onClick.AddListener(() =>
                                      {
                                          SceneManager.LoadScene("Begin");
                                          Begin.yincang = false;
                                      });
          // The integer overload of Random.Range excludes its upper bound, so gapIndex is 1 to 9.
          gapIndex = Random.Range(1, 10);



     

        // The starting ring gets a two-segment gap. Each gap child becomes a convex, invisible
        // trigger, so the ball falls through it and raises OnTriggerEnter instead of bouncing.
        for (int i = 0; i < 2; i++)
        {
            stage.transform.GetChild(gapIndex + i).GetComponent<MeshCollider>().convex = true;
            stage.transform.GetChild(gapIndex + i).GetComponent<MeshCollider>().isTrigger = true;
            stage.transform.GetChild(gapIndex + i).GetComponent<MeshRenderer>().enabled = false;
        }

        kong = stage;

        // Stacking starts from the Scale template's position, so the first built ring sits 3 units
        // below it.
        _currentScale = Scale;
        pos = _currentScale.transform.position;

        if (stage != null)
        {
               CreatBox();
               
          }
         
 
        CreatBox();
        CreatBox();
        CreatBox();
        CreatBox();
        CreatBox();
        CreatBox();

        offset = transform.position - playerTransform.position;

        mainCamera = Camera.main.gameObject;
    }

    /// <summary>
    /// On "1" the ball is lifted 2 units above where it died, the panel hides and time restarts at
    /// 2. The collider becomes a trigger so the ball drops through the ring it died on; Wait makes
    /// it solid again after 2 scaled seconds, which is 1 real second.
    /// </summary>
    void Buy_Fuhuo_CallBack(string state)//复活
    {
        if (state == "1")
        {
            transform.position = Die_pos+new Vector3(0,2,0);
            Panel.SetActive(false);
            Time.timeScale = 2;
            transform.GetComponent<Collider>().isTrigger = true;
            StartCoroutine(Wait());
        }

    }

    /// <summary>
    /// Any code other than "1" shows tishi2. A "1" hides tishi2 and relabels the revive button's
    /// Text child.
    /// </summary>
    public void Kaiguan2(string code)
    {
        if (code == "1")
        {
            IsPayRequired = false;
        }
        else
        {
            IsPayRequired = true;
        }
        if (IsPayRequired)
        {
            tishi2.SetActive(true);
        }
        else
        {
            tishi2.SetActive(false);


            Text text_Fuhuo=reviveButton.transform.Find("Text").GetComponent<Text>();
            text_Fuhuo.text = "2元";
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(2);
        transform.GetComponent<Collider>().isTrigger = false;
    }

    /// <summary>
    /// Velocity is zeroed first so the kick does not depend on how fast the ball was falling.
    /// ForceMode.Force applies the push over one physics step, scaled by that step's length.
    /// </summary>
    void Adforce()
    {
        _rigidbody.velocity = new Vector3(0, 0,  0);
        _rigidbody.AddForce(Vector3.up * force, ForceMode.Force);
        canBounce = false;
    }


    /// <summary>
    /// Overload used by sankai: it hides the whole shattered ring one scaled second later.
    /// </summary>
    IEnumerator Wait(Collider other)
    {
        yield return new WaitForSeconds(1);
        other.transform.parent.gameObject.SetActive(false);
    }

    Rigidbody rig;
    /// <summary>
    /// Shatters the ring holding the touched child: each of its first 36 children gets a Rigidbody,
    /// loses its collider and is pushed away from Sphere with an impulse of 15. If the collider has
    /// no parent, the NullReferenceException is swallowed so xiaochu still runs.
    /// </summary>
    void sankai(Collider other)
    {
        try
        {

            for (int i = 0; i < 36; i++)

            {
                rig = other.transform.parent.GetChild(i).gameObject.AddComponent<Rigidbody>();

                // Points from Sphere to the piece and is normalized, so only the 15 sets the
                // strength.
                Vector3 dir = (Sphere.transform.position - other.transform.parent.GetChild(i).position) * -1;
                dir = dir.normalized;
                other.transform.parent.GetChild(i).gameObject.GetComponent<Collider>().enabled = false;

                rig.AddForce(dir * 15, ForceMode.Impulse);
                StartCoroutine(Wait(other));
            }
        }
        catch (NullReferenceException)
        {
        }

    }
    bool isPlay;
    bool baozou;
    /// <summary>
    /// Clears baozou after 10 scaled seconds, which is 5 real seconds at timeScale 2.
    /// </summary>
    IEnumerator StartBaoZou()
    {
        yield return new WaitForSeconds(10);
        baozou = false;
    }
    // Update is called once per frame
    void Update()
    {

        // Holding the mouse turns the cylinder against horizontal mouse motion and applies the
        // same delta to the newest ring's local yaw.
        if (Input.GetMouseButton(0))
        {
            Cylinder.transform.localEulerAngles =
                new Vector3(0, Cylinder.transform.localEulerAngles.y - Input.GetAxis("Mouse X"), 0);
            _currentScale.transform.localEulerAngles =
                new Vector3(0, stage.transform.localEulerAngles.y - Input.GetAxis("Mouse X"), 0);
        }

        // Special mode while score is exactly 30: a press of up to 0.2 s lets the ball sink
        // through rings, a longer hold turns collision back on. A press begun at 30 runs on until
        // it is released, so the release turns collision back on after the score has moved on.
        if (score == 30 || isPlay)
        {
              baozou = true;
            if (Input.GetMouseButtonDown(0))
            {
                isPlay = true;
            }
            if (isPlay)
            {

                _pressTime += Time.deltaTime;
              
                // Within this window the velocity is pinned to 5 units per second downward on
                // every frame.
                if (_pressTime <= 0.2f)
                {
                    transform.GetComponent<Collider>().isTrigger = true;
                    _rigidbody.velocity = new Vector3(0, -5, 0);
                    if (Input.GetMouseButtonUp(0))
                    {
                       
                        print("点击"+_pressTime);
                        isPlay = false;
                        _pressTime = 0;
                    }         
                }
                else
                {
                    transform.GetComponent<Collider>().isTrigger = false;
                    if (Input.GetMouseButtonUp(0))
                    {
                        isPlay = false;
                        print("长按" + _pressTime);
                        _pressTime = 0;
                        transform.GetComponent<Collider>().isTrigger = false;
                    }
                }

                // Common release path: whichever branch ran, a release ends the press and restores
                // solid collision.
                if (Input.GetMouseButtonUp(0))
                {
                    isPlay = false;
                    _pressTime = 0;
                    transform.GetComponent<Collider>().isTrigger = false;
                }
            }
           
            
        }


        // Turns the cylinder by 0.6 degrees per pixel of horizontal finger travel; for example, a
        // 50-pixel swipe turns it 30 degrees.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {

                print(Input.GetTouch(0).deltaPosition+"======");
                Vector2 turnSpeed = Input.GetTouch(0).deltaPosition * 0.6f;
                Cylinder.transform.Rotate(0, turnSpeed.x, 0);
            }
        }

        try
        {
            // Each frame the camera closes Time.deltaTime*2 of its remaining gap to a point 3
            // units above the last ring hit. At 30 fps with timeScale 2, deltaTime is about 0.067,
            // so it closes about 13% of the gap per frame.
            presentPos = Vector3.Lerp(mainCamera.transform.position,
                new Vector3(mainCamera.transform.position.x, currentTorus.transform.position.y+3, mainCamera.transform.position.z), Time.deltaTime*2);
        }
        catch (NullReferenceException)
        {
            return;

        }

        // pos marks the third ring of the latest batch, so new rings are added before the ball
        // runs out of stack.
        if (transform.position.y < pos.y)
        {
            CreatBox();
            CreatBox();
            CreatBox();
        }

        mainCamera.transform.position = presentPos;

        if (dangqian == null)
        {
            return;
        }
        // shengcheng is raised once the ball falls below 0.8 units above the ring it last passed
        // through.
        if (transform.position.y < dangqian.transform.position.y + 0.8)
        {
            shengcheng = true;
        }
    }

    /// <summary>
    /// Hides the last ring passed through after 2 scaled seconds.
    /// </summary>
    IEnumerator XiaoShi()
    {
        yield return new WaitForSeconds(2);
        dangqian.SetActive(false);
    }

    private int ringInBatch;
    private GameObject dangqian;

    /// <summary>
    /// Stacks one ring 3 units under _currentScale at a random yaw, parented to Cylinder so it
    /// turns with it. The nine children from gapIndex become invisible triggers that form the gap.
    /// Children rotateIndex and rotateIndex+1, somewhere from 10 to 30, turn blue, the colour
    /// OnCollisionEnter treats as deadly. With Scale at y = 0, the rings sit at -3, -6, -9 and so
    /// on.
    /// </summary>
    void CreatBox()
    {
        int rotateIndex= Random.Range(10, 30);
        ringInBatch++;

        float y = -3;

        stage = Instantiate(Scale, _currentScale.transform.position + new Vector3(0, y, 0)
            , Quaternion.identity, Cylinder.transform);

        stage.transform.Rotate(new Vector3(0, Random.Range(0, 360), 0));

        kong = stage;
        quanQueue.Enqueue(stage);

        // ringInBatch counts rings in groups of three: the first gives pos2, the third gives pos, the
        // spawn trigger in Update.
        if (ringInBatch == 1)
        {
            pos2 = stage.transform.position;
        }

        if (ringInBatch == 3)
        {
            pos = stage.transform.position;
            ringInBatch = 0;
        }


        for (int i = 0; i < 9; i++)
        {
            stage.transform.GetChild(gapIndex + i).GetComponent<MeshCollider>().convex = true;
            stage.transform.GetChild(gapIndex + i).GetComponent<MeshCollider>().isTrigger = true;
            stage.transform.GetChild(gapIndex + i).GetComponent<MeshRenderer>().enabled = false;

            stage.transform.GetChild(rotateIndex).GetComponent<MeshRenderer>().material.color = Color.blue;
            stage.transform.GetChild(rotateIndex+1).GetComponent<MeshRenderer>().material.color = Color.blue;
        }
        _currentScale = stage;
    }

    /// <summary>
    /// Reloads the Game scene, so the run restarts from Awake.
    /// </summary>
    void GameOver()
    {
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Ends the pass-through state after 1 scaled second.
    /// </summary>
    IEnumerator WaitWudi()
    {
        yield return new WaitForSeconds(1);
        Sphere.transform.GetComponent<Collider>().isTrigger = false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        ContactPoint[] point = collision.contacts;
        if (!collisionSound.isPlaying)
        {
            collisionSound.Play();
        }

        // After more than 2 scaled seconds without contact, Sphere's collider becomes a trigger
        // for 1 scaled second. For example, a hit at Time.time 8 followed by a landing at 10.5 (a
        // gap of 2.5) lets the ball sink through.
        if (Time.time - lastCollisionTime > 2)
        {
            Sphere.transform.GetComponent<Collider>().isTrigger = true;
    
            print(Time.time - lastCollisionTime + "======");
            StartCoroutine(WaitWudi());
        }
        lastCollisionTime = Time.time;

        // A blue segment ends the run only while pass-through is off. The death spot is stored for
        // revive, the panel opens and time stops.
        if (collision.transform.GetComponent<MeshRenderer>().material.color == Color.blue)
        {
            if (Sphere.transform.GetComponent<Collider>().isTrigger)
            {
                return;
            }
            Die_pos = transform.position;
            Panel.SetActive(true);
            Time.timeScale = 0;
        }
        //粒子特效

        currentTorus = collision.transform.parent.gameObject;
      
        // iiimage is replaced by its own clone, so each effect copies the previous one. The copy
        // sits 0.4 above the hit segment at fixed x and z, and moves with the ring.
        iiimage = Instantiate(iiimage,
            new Vector3(-0.071f, collision.transform.position.y + 0.4f, -0.281f), Quaternion.identity,
            currentTorus.transform);
        iiimage.transform.Rotate(new Vector3(-90, 0, -42));
        texiao_Image.Enqueue(iiimage);

        // While canBounce holds, a segment with an enabled collider kicks the ball up; otherwise
        // the ball is sent down at 5 units per second.
        if (canBounce == true)
        {
            if (collision.transform.GetComponent<Collider>().enabled)
            {
                Adforce();
            }
            else
            {
                _rigidbody.velocity = new Vector3(0, -5, 0);
            }
        }
    }
    private void OnCollisionExit(Collision collision)
    {
        canBounce = true;
    }

    /// <summary>
    /// Both trigger handlers shatter and score. The tag check in xiaochu keeps a ring from scoring
    /// more than once while the ball stays inside it.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        sankai(other);
        xiaochu(other);
    }
    Vector3 presentPos;

    private Vector3 Die_pos;
    int score;
    private void OnTriggerEnter(Collider other)
    {
   

        sankai(other);
        xiaochu(other);
        // The score label is refreshed only on entry, not on stay.
        TotalScoreText.text = score.ToString();
    }

    /// <summary>
    /// Only a ring tagged Quan scores: the score rises by one, one more ring is built and the tag
    /// becomes Null so later calls skip it. Any ring touched still becomes dangqian.
    /// </summary>
    void xiaochu(Collider other)
    {
        if (other.transform.parent.tag == "Quan")
        {
            score++;
            CreatBox();
            other.transform.parent.tag = "Null";

           
        }

        dangqian = other.transform.parent.gameObject;
    }




    #region 广告
    private static UnityAction rewardedAdAction;
    private static UnityAction interstitialAdAction;
    #endregion

    private float _pressTime;

    private Rigidbody rrr;

    private bool shengcheng = true;
    private Vector3 zeroOffset = Vector3.zero;
    /// <summary>
    /// Position of the first ring in each batch of three.
    /// </summary>
    private Vector3 pos2;
    /// <summary>
    /// Newest ring; it starts as the ring assigned to the field, and CreatBox replaces it on each
    /// call.
    /// </summary>
    public GameObject stage;


    public GameObject iiimage;
    public GameObject kong;
    public GameObject Panel;


    public Text TotalScoreText;
    public GameObject Sphere;

    public AudioSource collisionSound;
}
