using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class anquan : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Wait());
    }
    /// <summary>
    /// Holds this scene for two seconds of scaled time, then loads "Begin". With Time.timeScale at
    /// 0 the wait never ends.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(2);
        //jump to the other scene
        SceneManager.LoadScene("Begin");
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
