using UnityEngine;

namespace Calvolor
{
    /// <summary>
    /// Input that gives the direction of a fling; StartAction arms it and Execute reads one frame.
    /// </summary>
    public interface Controller
    {
        bool IsMoved { get; }
        Vector2 MoveDir { get; }

        void Execute();
        void StartAction();
        void Clear();
    }
}
