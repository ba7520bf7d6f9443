/*
 * Abstract base for every VR rig. It exposes hand, head, camera and loading-screen references plus
 * per-hand lists of grasped object ids, and requires each rig to implement Init, DestroyRig and
 * Teleport.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RALSADEX.VR {
    public abstract class VRRig : MonoBehaviour {
        [Header("Hands")]
        public Transform leftHand;
        public Transform rightHand;
        [Header("Head")]
        public Transform head;
        public Camera headCamera;
        [Header("UI")]
        public Canvas loadingScreen;
        [HideInInspector]
        public List<int> graspedByLeftHand = new List<int>();
        [HideInInspector]
        public List<int> graspedByRightHand = new List<int>();

        public abstract void Init();
        public abstract void DestroyRig();
        public abstract void Teleport(Vector3 position);
    }
}
