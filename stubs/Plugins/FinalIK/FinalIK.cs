// Stands in for Final IK (RootMotion): solvers that the project steps, each turning its bones plainly toward its targets.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion
{
    public class SolverManager : MonoBehaviour
    {
        // The project steps the solvers itself; nothing solves on its own.
        public void Step()
        {
            // Unlike Final IK, whose components solve by themselves each frame, this stub moves
            // bones only when Step is called on an active and enabled component.
            if (isActiveAndEnabled) UpdateSolver();
        }

        protected virtual void UpdateSolver() { }
    }
}

namespace RootMotion.FinalIK
{
    public abstract class IK : SolverManager
    {
        public abstract IKSolver GetIKSolver();

        protected void Awake() => GetIKSolver().root = transform;

        protected override void UpdateSolver() => GetIKSolver().Update(transform);
    }

    public class FullBodyBipedIK : IK
    {
        public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();

        public override IKSolver GetIKSolver() => solver;
    }

    public class LookAtIK : IK
    {
        public IKSolverLookAt solver = new IKSolverLookAt();

        public override IKSolver GetIKSolver() => solver;
    }

    public class CCDIK : IK
    {
        public IKSolverCCD solver = new IKSolverCCD();

        public override IKSolver GetIKSolver() => solver;
    }

    [Serializable]
    public class IKEffector
    {
        public Transform bone;
        public Transform target;
        public float positionWeight;
        public float maintainRelativePositionWeight;
    }

    [Serializable]
    public abstract class IKSolver
    {
        public delegate void UpdateDelegate();

        public float IKPositionWeight = 1f;
        public UpdateDelegate OnPostUpdate;
        [NonSerialized] internal Transform root;
        // Per bone: its unsolved local pose and the pose that the last solve left.
        [NonSerialized] private readonly Dictionary<Transform, (Vector3 p, Quaternion r, Vector3 sp, Quaternion sr)> poses = new Dictionary<Transform, (Vector3, Quaternion, Vector3, Quaternion)>();

        internal void Update(Transform root)
        {
            this.root = root;
            var bones = Bones();
            foreach (var b in bones) Unsolve(b);
            Solve();
            foreach (var b in bones)
            {
                var p = poses[b];
                poses[b] = (p.p, p.r, b.localPosition, b.localRotation);
            }
            OnPostUpdate?.Invoke();
        }

        // Puts a bone back in its unsolved pose, unless something else (an animation) posed it since the last solve.
        private void Unsolve(Transform b)
        {
            if (poses.TryGetValue(b, out var p) && b.localPosition == p.sp && b.localRotation == p.sr)
            {
                b.localPosition = p.p;
                b.localRotation = p.r;
            }
            else poses[b] = (b.localPosition, b.localRotation, b.localPosition, b.localRotation);
        }

        internal abstract List<Transform> Bones();

        internal abstract void Solve();

        internal Transform Find(string name)
        {
            foreach (var t in root.GetComponentsInChildren<Transform>(true))
                if (string.Equals(t.name, name, StringComparison.OrdinalIgnoreCase)) return t;
            return null;
        }

        // Turns the joints of the chain, from the tip's parent up, so that the tip comes to the goal; then blends from the unsolved pose by the weight.
        internal static void Reach(List<Transform> chain, Vector3 goal, float weight)
        {
            int n = chain.Count;
            var tip = chain[n - 1];
            var start = new Quaternion[n];
            for (int i = 0; i < n; i++) start[i] = chain[i].localRotation;
            for (int k = 0; k < 10; k++)
                for (int i = n - 2; i >= 0; i--)
                {
                    Vector3 toTip = tip.position - chain[i].position, toGoal = goal - chain[i].position;
                    if (toTip.sqrMagnitude > 1e-8f && toGoal.sqrMagnitude > 1e-8f)
                        chain[i].rotation = Quaternion.FromToRotation(toTip, toGoal) * chain[i].rotation;
                }
            for (int i = 0; i < n; i++) chain[i].localRotation = Quaternion.Slerp(start[i], chain[i].localRotation, weight);
        }
    }

    [Serializable]
    public class IKSolverFullBodyBiped : IKSolver
    {
        private readonly IKEffector left = new IKEffector(), right = new IKEffector();

        public IKEffector leftHandEffector => Effector(left, "hand_l");
        public IKEffector rightHandEffector => Effector(right, "hand_r");

        // An effector without a bone takes the hand bone that the project names, and a target at it.
        private IKEffector Effector(IKEffector e, string hand)
        {
            if (root == null) return e;
            if (e.bone == null) e.bone = Find(hand);
            if (e.target == null && e.bone != null)
            {
                e.target = new GameObject(hand + "_target").transform;
                e.target.position = e.bone.position;
                e.target.parent = root;
            }
            return e;
        }

        // The hand and the two bones above it (forearm and upper arm) that lie below the root.
        private List<Transform> Chain(Transform hand)
        {
            var chain = new List<Transform>();
            if (hand == null) return chain;
            chain.Add(hand);
            for (var t = hand.parent; t != null && t != root && chain.Count < 3; t = t.parent) chain.Insert(0, t);
            return chain;
        }

        internal override List<Transform> Bones()
        {
            var bones = Chain(leftHandEffector.bone);
            bones.AddRange(Chain(rightHandEffector.bone));
            return bones;
        }

        internal override void Solve()
        {
            // Only the two hand effectors are solved here, each by turning its own arm chain.
            // Final IK's full-body solver also has body, shoulder, thigh and foot effectors, and
            // it moves the whole body.
            foreach (var e in new[] { left, right })
            {
                float w = Mathf.Clamp01(IKPositionWeight * e.positionWeight);
                if (e.bone == null || e.target == null || w <= 0f) continue;
                var chain = Chain(e.bone);
                if (chain.Count > 1) Reach(chain, e.target.position, w);
                else e.bone.position = Vector3.Lerp(e.bone.position, e.target.position, w);
            }
        }
    }

    [Serializable]
    public class IKSolverLookAt : IKSolver
    {
        public Transform target;
        public Transform head;

        // Without a head set, the bone named "head" below the root.
        private Transform Head() => head != null ? head : root != null ? head = Find("head") : null;

        internal override List<Transform> Bones()
        {
            var bones = new List<Transform>();
            if (Head() != null) bones.Add(head);
            return bones;
        }

        internal override void Solve()
        {
            if (Head() == null || target == null || IKPositionWeight <= 0f) return;
            var to = target.position - head.position;
            if (to.sqrMagnitude < 1e-8f) return;
            var turn = Quaternion.Slerp(Quaternion.identity, Quaternion.FromToRotation(head.forward, to), Mathf.Clamp01(IKPositionWeight));
            head.rotation = turn * head.rotation;
        }
    }

    [Serializable]
    public class IKSolverCCD : IKSolver
    {
        public Transform target;
        public Transform[] bones = new Transform[0];

        internal override List<Transform> Bones()
        {
            var list = new List<Transform>();
            foreach (var b in bones)
                if (b != null) list.Add(b);
            return list;
        }

        internal override void Solve()
        {
            var chain = Bones();
            if (chain.Count > 1 && target != null && IKPositionWeight > 0f) Reach(chain, target.position, Mathf.Clamp01(IKPositionWeight));
        }
    }
}
