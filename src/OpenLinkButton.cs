using UnityEngine;

public class OpenLinkButton : MonoBehaviour
{
    [SerializeField] string urlAddress;

    void Awake()
    {
    }

    void OnClick()
    {
        Application.OpenURL(urlAddress);
    }

    /// <summary>
    /// Always opens the fixed store page and ignores urlAddress.
    /// </summary>
    public void RateUS()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.snakegame");
    }
}
