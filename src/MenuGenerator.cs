/*
 * A component marked to run in edit mode, with no members.
 */
using UnityEngine;
using Common.Buttons;

[ExecuteInEditMode]
public class MenuGenerator : MonoBehaviour
{

}
