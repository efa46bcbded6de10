/*
 * Displays the given tutorial description in its assigned text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialMessage : MonoBehaviour
{
    [SerializeField]
    private Text _descriptionTextMessage;

    public void SetDescription(string text)
    {
        _descriptionTextMessage.text = text;
    }

}
