/*
 * Cross-fades between background images. Start collects the Image on each child of BG. Holding D,
 * or calling ChangeBG, picks a different image at random, and FixedUpdate then fades the current
 * image out while fading the chosen one in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ChnangeBGSript : MonoBehaviour
{
    public static ChnangeBGSript _instance;
    public GameObject BG;
    public List<Image> BGimages;
    public Image first;
    public Image second;
    public Image CurrentActiveImage;
    int firstint;
    int secondint;
    int currentint;
    public bool Change;
    private void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        for(int i = 0; i < BG.transform.childCount; i++)
        {
            BGimages.Add(BG.transform.GetChild(i).GetComponent<Image>());
        }
        currentint = 0;
    }
    private void Update()
    {
        // GetKey is true on every frame the key is held, but ChangeBG ignores calls while a fade
        // is running.
        if(Input.GetKey(KeyCode.D))
        {
            ChangeBG();
        }
    }
    private void FixedUpdate()
    {
        if(Change)
        {
            Color color = first.color;
            color.a -= Time.deltaTime;
            first.color = color;
            Color color1 = second.color;
            color1.a += Time.deltaTime;
            second.color = color1;
            // Both alphas move by the same step. With a fixed step of 0.02 s, an alpha of 1
            // reaches zero after 50 steps, which is about one second.
            if (color.a<=0)
            {
                Change = false;
                // The incoming image becomes current, so the next ChangeBG fades out from it.
                currentint = secondint;
            }
        }
    }
    public void ChangeBG()
    {
        // While a fade runs, first and second stay fixed until it ends.
        if (!Change)
        {
            firstint = currentint;
            // Random.Range with int arguments excludes the upper bound, so picks run from 0 to
            // Count-1. The loop rerolls until the pick differs from the current image.
            secondint = Random.Range(0, BGimages.Count);
            while(secondint==firstint)
            {
                secondint = Random.Range(0, BGimages.Count);
            }
            first = BGimages[firstint];
            second = BGimages[secondint];
            Change = true;
        }
    }
}
