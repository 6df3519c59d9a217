/*
 * Holds the shared state for the gift-preparation scene through a static instance. Awake shows the
 * bed holder and the first bed part, and hides all other parts, tips, bed pieces and toy parts.
 * DeleteBed flashes a light effect, removes the bed after two seconds, and brings in the first two
 * toy parts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 单例模式
/// </summary>
public class Manager_PrepareGift : MonoBehaviour
{
    private static Manager_PrepareGift _instance;

    public GameObject[] tips;
    public GameObject[] components;

    /// <summary>
    /// Incremented by Component_PrepareGift.EndAnim and used as an index into components.
    /// </summary>
    public int bedStep;

    public GameObject[] bedScak;

    public Coroutine corDeleteBed;
    public GameObject bedHolder;

    public GameObject[] toyComponents;
    /// <summary>
    /// Starts at 1 because DeleteBed reveals toy parts 0 and 1 together.
    /// </summary>
    public int toyStep = 1;

    private Vector2 toyFirstComponentPos = new Vector2(-3, 0.5f);

    public static Manager_PrepareGift Instance()
    {
        return _instance;
    }

    // Use this for initialization
    void Awake()
    {
        _instance = this;

        bedHolder.SetActive(true);

        components[0].SetActive(true);
        for (int i = 1; i < components.Length; i++)
        {
            components[i].SetActive(false);
        }

        for (int i = 0; i < tips.Length; i++)
        {
            tips[i].SetActive(false);
        }

        for (int i = 0; i < bedScak.Length; i++)
        {
            bedScak[i].SetActive(false);
        }


        for (int i = 0; i < toyComponents.Length; i++)
        {
            toyComponents[i].SetActive(false);
        }
    }


    public IEnumerator DeleteBed()
    {
        MyNotificationCenter.GetInstance().PostNotification(new NotifyEvent("Show_Ef_Light", gameObject));
        yield return new WaitForSeconds(2);
        Destroy(bedHolder);
        // The first toy part is repositioned to (-3, 0.5) before it is shown.
        toyComponents[0].transform.position = toyFirstComponentPos;
        toyComponents[0].SetActive(true);
        toyComponents[1].SetActive(true);
        StopCoroutine(corDeleteBed);
        corDeleteBed = null;
    }

}
