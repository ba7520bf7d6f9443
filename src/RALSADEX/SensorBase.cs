/*
 * Empty abstract MonoBehaviour used as a common sensor base type.
 */
using UnityEngine;
using FlatBuffers;
using NetMQ;


namespace RALSADEX
{
    public abstract class SensorBase : MonoBehaviour { }
}
