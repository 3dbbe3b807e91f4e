/*
 * Shows a panel by activating and rewinding its Animator. Closing fires the "Play" trigger, and
 * the animation event AE_ClosePanel then disables and hides the panel.
 */
using UnityEngine;

public class PanelManager : MonoBehaviour
{
    public void OpenPanel(Animator _anim)
    {
        _anim.gameObject.SetActive(true);
        _anim.Rebind();
        _anim.enabled = true;
    }

    public void ClosePanel(Animator _anim)
    {
        if(_anim.enabled) 
            _anim.SetTrigger("Play");
    }

    public void AE_ClosePanel()
    {
        GetComponent<Animator>().enabled = false;
        gameObject.SetActive(false);
    }

}
