/*
 * Once, at the end of the first frame, multiplies the font size of every child Text by
 * GameData.Ratio and truncates the result: size 15 at ratio 1.5 becomes 22.
 */
using System.Collections;
using PixelGTA.Scripts;
using UnityEngine.UI;


public class Resizer : UnityEngine.MonoBehaviour
{
    private IEnumerator Start()
    {
        yield return new UnityEngine.WaitForEndOfFrame();
        Text[] texts = GetComponentsInChildren<Text>();
        for(int i = 0; i < texts.Length; i++)
        {
            texts[i].fontSize = (int)(texts[i].fontSize*GameData.Ratio);
        }

    }
}
