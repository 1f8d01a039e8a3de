/*
 * Shows one of two assigned objects and hides the other from a boolean, such as a toggle's state.
 * True activates _active_Object.
 */
using UnityEngine;

public class ToggleObjects : MonoBehaviour
{
    [SerializeField]
    private GameObject _active_Object;
    [SerializeField]
    private GameObject _inactive_Object;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void Toggle_Obj (bool input_state_of_button)
    {
        _active_Object.SetActive(input_state_of_button);
        _inactive_Object.SetActive(!input_state_of_button);
    }
    
}
