/*
 * Shows or hides each scene decoration object according to whether the decoration profile lists
 * its name as an active id. The inspector list is indexed by GameObject name on first use, whether
 * Start or UpdateDecorate runs first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NorriLix;

public class DecorateController : Singleton<DecorateController> {
    public List<GameObject> decorateObjList = new List<GameObject>();
    Dictionary<string, GameObject> idToDecorateObjDic = new Dictionary<string, GameObject>();

    DecorationProfile decorationProfile {
        get { return RenovatePanelController.Instance.DecoProfile; }
    }
    DecorationConfig decorationCF {
        get { return RenovatePanelController.Instance.DecoCF; }
    }
    
    void Start() {
        GetDecorate();
    }


    void Update() {

    }

    private void GetDecorate() {
        // The index is built only once, because a second pass would call Add with keys that are
        // already present and throw.
        if (idToDecorateObjDic.Count > 0) return;

        foreach (GameObject decorateObj in decorateObjList) {
            // Each object's name must be unique within the list, since Add throws on a repeated
            // key.
            idToDecorateObjDic.Add(decorateObj.name, decorateObj.gameObject);
        }
    }

    public void UpdateDecorate() {
        GetDecorate();
        foreach (KeyValuePair<string, GameObject> decorate in idToDecorateObjDic) {
            if (decorationProfile.IsActiveId(decorate.Key)) {
                decorate.Value.SetActive(true);
            } else {
                decorate.Value.SetActive(false);
            }
        }
    }
}
