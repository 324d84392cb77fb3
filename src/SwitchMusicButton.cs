using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SwitchMusicButton : MonoBehaviour
{
    public Sprite onSprite;       //спрайт кнопки включения
    public Sprite offSprite;      //спрайт кнопки выключения
    private Image img;            //компонент кнопки
    private const string musicVolumeProperty = "MUSIC_VOLUME"; //имя настройки
    
    /// <summary>
    /// Added once here rather than in OnEnable, so re-enabling the button never registers a second
    /// click handler.
    /// </summary>
    void Awake () {
        GetComponent<Button>().onClick.AddListener(() => {OnClick();});
    }
    
    private void OnEnable()
    {
        // Refreshed on every enable so the picture follows changes made while hidden. Unsaved
        // counts as on, and only exactly 1 shows on.
        img = GetComponent<Image>();
        //проверка состояния
        if(PlayerPrefs.GetFloat(musicVolumeProperty, 1) == 1)
        {
            img.sprite = onSprite;
        }
        else
        {
            img.sprite = offSprite;
        }
    }
    //обработка нажатия
    private void OnClick()
    {
        //если кнопка включена то выключаем
        if(PlayerPrefs.GetFloat(musicVolumeProperty, 1) == 1)
        {
            img.sprite = offSprite;
            AudioMaster.instance.SwitchOffMusic();
        }
        //если кнопка выключена включаем
        else
        {
            img.sprite = onSprite;
            AudioMaster.instance.SwitchOnMusic();
        }
    }
}
