/*
 * Opens the serialized urlAddress when the Button on this object is clicked. RateUS opens a fixed
 * address.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenLinkButton : MonoBehaviour
{
    [SerializeField] string urlAddress;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => {OnClick();});
    }

    void OnClick()
    {
        Application.OpenURL(urlAddress);
    }

    public void RateUS()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.snakegame");
    }
}
