// Stand-in for the Unity engine (UnityEngine): Rigidbody (no gravity or collision response: velocity moves it).
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    /// <summary>Keeps its settings; a non-kinematic body moves by its velocity each fixed step (forces change
    /// the velocity). Gravity is not simulated, since the stand-in has no collision response to stop a fall.</summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool freezeRotation { get; set; }
        bool m_Sleeping;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);
        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            m_Sleeping = false;
            float dt = Time.fixedDeltaTime, m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (dt / m); break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / m; break;
                default: velocity += force; break;
            }
        }
        public void Sleep() { m_Sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
        public void WakeUp() { m_Sleeping = false; }
        public bool IsSleeping() => m_Sleeping;

        // Sent by the frame loop like any FixedUpdate: moves the body by its velocity.
        void FixedUpdate()
        {
            if (isKinematic || m_Sleeping) return;
            Vector3 v = velocity;
            if (v.sqrMagnitude == 0f) return;
            if (drag > 0f) velocity = v = v * Math.Max(0f, 1f - drag * Time.fixedDeltaTime);
            transform.position += v * Time.deltaTime;
        }
    }
}
