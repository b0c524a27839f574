/*
 * Shows remaining hearts and jumps by enabling the first N images of two serialized arrays and
 * hiding the rest. Start publishes the component as the static Instance, and a later one destroys
 * the earlier component.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    [SerializeField] private Image [] hearts_images;
    [SerializeField] private Image [] jump_images;

    public static UIController Instance { get; private set; }

    void Start()
    {
        if(Instance!=null){
            Debug.LogWarning("Instance not null. Object name: "+Instance.name);
            Destroy(Instance);
        }
        Instance=this;
    }

    /// <summary>
    /// Установка активных сердечек
    /// </summary>
    /// <param name="active_amount">количество активных сердец</param>
    public void SetCurrentHeartsUI(int active_amount){
        for (int x=0 ; x<hearts_images.Length;x++){

            // For example, 2 with four images shows indices 0 and 1 and hides 2 and 3. Zero or
            // less hides all, and above the array length shows all.
            if(active_amount-1>=x)
                hearts_images[x].enabled=true;
            else
                hearts_images[x].enabled=false;
        }
    }

    /// <summary>
    /// Установка активных прыжков
    /// </summary>
    /// <param name="active_amount">количество активных прыжков</param>
    public void SetCurrentJumpUI(int active_amount){
        for (int x=0 ; x<jump_images.Length;x++){

            // Uses the same rule as the hearts.
            if(active_amount-1>=x)
                jump_images[x].enabled=true;
            else
                jump_images[x].enabled=false;
        }
    }
}
