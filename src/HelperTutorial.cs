/*
 * Shows one tutorial step at a time: setting Step loads that step's localized message and shows
 * the panel, and Hide turns the panel and every step overlay off.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelperTutorial : MonoBehaviour {
    public Text message;
    
    private int _step;
    
    public int Step {
        get {
            return _step;
        }
        // Setting a step also reveals the panel; step 4 reads the key "game.tutoStepMessage4".
        set {
            _step = value;
            
            message.text = Localization.GetText("game.tutoStepMessage" + _step);

            this.gameObject.SetActive(true);
        }
    }
    
    public GameObject step2;
    public GameObject step4;
    public GameObject step6;
    public GameObject step7;
    public GameObject step10;
    public GameObject step12;
    public GameObject step13;
    public GameObject step14;
    
    private void Start () {
        
    }
    
    /// <summary>
    /// Hide does not reset _step.
    /// </summary>
    public void Hide() {
        this.gameObject.SetActive(false);
        
        step2.SetActive(false);
        step4.SetActive(false);
        step6.SetActive(false);
        step7.SetActive(false);
        step10.SetActive(false);
        step12.SetActive(false);
        step13.SetActive(false);
        step14.SetActive(false);
    }
}
