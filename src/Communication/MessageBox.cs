/*
 * Shows or hides the assigned Box object by setting its local scale to one or to zero. The object
 * stays active throughout.
 */
using UnityEngine;

namespace Communication
{
    public class MessageBox : MonoBehaviour
    {
        public GameObject Box;

        public void Show()
        {
            Box.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        public void Hide()
        {
            Box.transform.localScale = Vector3.zero;
        }
    }
}
