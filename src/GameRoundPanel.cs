using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class GameRoundPanel : MonoBehaviour
{
    // GameObjects
    public List<GameObject> Subpanels;
    // End GameObjects

    // Update is called once per frame
    void Update()
    {
        if (GameManager.IsInitialized)
        {
            for (int x = 0; x < Subpanels.Count; x++)
            {
                bool showSubpanel = true;

                // Hide the first subpanel while dragging and the third one while not dragging
                if (((x == 0) && (GameManager.DragState > (int)DragStates.NotDragging)) ||
                    ((x == 2) && (GameManager.DragState == (int)DragStates.NotDragging)))
                {
                    showSubpanel = false;
                }

                Subpanels[x].SetActive(showSubpanel);
            }
        }
    }
}
