/*
 * Pause popup with no behaviour of its own beyond PopupBase.
 */
using UnityEngine;
using UnityEngine.UI;
using RalraLia;
using RalraLia.UI;
using UnityEngine.SceneManagement;

namespace LooperCar
{
    public class PopupPause : PopupBase
    {
       
    }
}
