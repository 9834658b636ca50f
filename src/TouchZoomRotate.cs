/*
 * Lets the player rotate this object with one finger and scale it by pinching with two. Each
 * frame, a single touch's drag delta turns the object about world axes. With two touches, the
 * change in distance between the fingers since the last frame grows or shrinks the local scale
 * evenly. The previous frame's touches are kept in fields as the pinch baseline.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TouchZoomRotate : MonoBehaviour
{
    /// <summary>
    /// Touches from the last processed two-finger frame, used as the baseline distance for the next
    /// pinch step.
    /// </summary>
    private Touch oldTouch1;  //上次触摸点1(手指1)  
    private Touch oldTouch2;  //上次触摸点2(手指2)  
    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame  
    void Update()
    {
        if (Input.touchCount <=0)//没有触摸的情况下,跳出当前循环
        {
            return;
        }
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);//获得手指触控信息  

            Vector2 deltaPos = touch.deltaPosition;//获得手指移动的距离  
             // A drag of 10 pixels right turns the object 10 degrees about world down.
             transform.Rotate(Vector3.down * deltaPos.x, Space.World); //旋转物体  
            transform.Rotate(Vector3.right * deltaPos.y, Space.World); //旋转物体 

        }
        if (Input.touchCount < 2)
        {
            return;
        }
        Touch newTouch1 = Input.GetTouch(0);
        Touch newTouch2 = Input.GetTouch(1);
 
        //第2点刚开始接触屏幕, 只记录，不做处理
        if (newTouch2.phase == TouchPhase.Began)
        {
            // Recording the baseline without scaling avoids comparing against stale touches from
            // an earlier pinch.
            oldTouch2 = newTouch2;
            oldTouch1 = newTouch1;
            return;
        }


 
        //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型
        float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
        float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);


        float offset = newDistance - oldDistance;
 
        // For example, fingers moving from 200 to 250 pixels apart add 0.5 to each scale axis.
        float scaleFactor = offset / 100f;
        Vector3 localScale = transform.localScale;
        Vector3 scale = new Vector3(localScale.x + scaleFactor,localScale.y + scaleFactor,localScale.z + scaleFactor);
 
        // The new scale is applied only if every axis stays above 0.3, which keeps the object from
        // shrinking to zero or flipping.
        if (scale.x > 0.3f && scale.y>0.3f && scale.z>0.3f)
        {
            transform.localScale = scale;
        }
 
        //记住最新的触摸点，下次使用
        oldTouch1 = newTouch1;
        oldTouch2 = newTouch2;
    }
}
