/*
 * Declares a Photon behaviour that has no fields or methods.
 */
using UnityEngine;

public class ChatManager : Photon.MonoBehaviour
{
}
