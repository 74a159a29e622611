/*
 * Declares a MonoBehaviour with no members, so attaching it adds no behavior.
 */
using UnityEngine;
using LitJson;

public class T4MPlantObjSC : MonoBehaviour {
}
