/*
 * Manages a nitro gauge that runs from 0 to 1, refilling while idle and draining during a boost,
 * and shows it as an image fill amount. A boost starts from startNos or from releasing the N key,
 * and during it the car's Rigidbody is pushed forward in small repeated steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarExtras : MonoBehaviour
{
    public GameObject nos;
    public Image nosSprite;
    bool isNosStarted = false;
    float nosAmount = 0;
    // Use this for initialization
    void Start()
    {

    }

    public void startNos() {
        // A boost needs more than 0.05 in the gauge, which takes about five seconds of refill from
        // empty at 0.01 per second.
        if (!isNosStarted && nosAmount > 0.05f)
        {
            nos.SetActive(true);
            isNosStarted = true;
            StartCoroutine(nosFunc());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.N) && !isNosStarted && nosAmount > 0.05f)
        {
           
            nos.SetActive(true);
            isNosStarted = true;
            StartCoroutine(nosFunc());

        }
        if (isNosStarted)
        {
            
            if (nosAmount <= 0)
            {
                nosAmount = 0;
                isNosStarted = false;
                nos.SetActive(false);
            }
            // At a drain of 0.05 per second, a full gauge lasts about 20 seconds of boost.
            nosAmount -= 0.05f * Time.deltaTime;

        }
        else
        {
            nosAmount += (Time.deltaTime * 0.01f);
            if (nosAmount > 1)
            {
                nosAmount = 1;
            }
        }
        nosSprite.fillAmount = nosAmount;

    }
    /// <summary>
    /// Every 0.1 seconds it adds a forward acceleration of 40 and then queues itself again, and the
    /// chain stops once it finds isNosStarted false.
    /// </summary>
    IEnumerator nosFunc()
    {
        Debug.Log("Isnosstarted" + isNosStarted);
        if (isNosStarted)
        {
            yield return new WaitForSeconds(0.1f);
            GetComponent<Rigidbody>().AddForce(gameObject.transform.forward * 40, ForceMode.Acceleration);
            StartCoroutine("nosFunc");
        }

    }
}
