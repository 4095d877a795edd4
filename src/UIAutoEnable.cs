/*
 * In Awake, activates each panel in enablePanels whose own active flag is off; panels that are
 * already active are left alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAutoEnable : MonoBehaviour
{
    public Image[] enablePanels;

    // Use this for initialization
    void Awake ()
    {
        foreach (var panel in enablePanels)
        {
            if (!panel.gameObject.activeSelf)
            {
                panel.gameObject.SetActive(true);
            }
        }
    }
	
	void Start()
	{
	}

    void Update()
    {
	}
}
