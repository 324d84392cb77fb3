using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SwitchSoundButton : MonoBehaviour
{
    public Sprite onSprite;       //спрайт кнопки включения
    public Sprite offSprite;      //спрайт кнопки выключения
    private Image img;            //компонент кнопки
    private const string soundVolumeProperty = "SOUND_VOLUME"; //имя настройки
    
    /// <summary>
    /// Added once here, so re-enabling the button never adds a second click handler.
    /// </summary>
    void Awake () {
        GetComponent<Button>().onClick.AddListener(() => {OnClick();});
    }
    
    private void OnEnable()
    {
        // An unsaved value counts as on, as with music, and any nonzero volume shows the on
        // picture.
        img = GetComponent<Image>();
        //проверка состояния
        if(PlayerPrefs.GetFloat(soundVolumeProperty, 1) == 0)
        {
            img.sprite = offSprite;
        }
        else
        {
            img.sprite = onSprite;  
        }
    }
    //обработка нажатия
    private void OnClick()
    {
        //если кнопка выключена включаем
        if(PlayerPrefs.GetFloat(soundVolumeProperty, 1) == 0)
        {
            // The choice follows the saved value, not the current picture.
            img.sprite = onSprite;
            AudioMaster.instance.SwitchOnSound();
        }
        //если кнопка включена то выключаем
        else
        {
            img.sprite = offSprite;
            AudioMaster.instance.SwitchOffSound();
        }
    }
}
