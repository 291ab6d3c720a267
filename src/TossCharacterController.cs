/*
 * Launches the character as a ragdoll from the default controller's input. Each frame it runs the
 * controller. When the ragdoll's vertical speed is under 0.3 and the controller has a direction,
 * it sets the ragdoll's velocity once, disables the animator, shows the ragdoll and plays a sound,
 * and three seconds later asks EndLevel to end the game. OnDestroy clears the controller, which
 * ControllerManager shares between scenes.
 */
using Calvolor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TossCharacterController : MonoBehaviour
{ 
    [SerializeField] private float _power;

    [SerializeField] private GameObject _ragDoll;
    private Rigidbody _rigidbodyDoll;
    [SerializeField] private EndLevel _end;
    [SerializeField] private AudioClip _audioClip;
    private Animator _animator;

    private Controller _controller;
    private bool _isPunched = false;
    private void Awake()
    {
        _rigidbodyDoll = _ragDoll.GetComponent<Rigidbody>();
        _animator = GetComponent<Animator>();
    }

    private void Start()
    {
        // StartAction arms the shared controller so it reads input for one launch.
        _controller = ControllerManager.Instance.GetDefault();
        _controller.StartAction();
        _ragDoll.SetActive(false);
        if (_animator)
            _animator.enabled = true;
    }
    void Update()
    {
        _controller.Execute();

        // A launch is allowed only while the ragdoll's vertical speed is below 0.3, for example
        // while it is at rest.
        if (System.Math.Abs(_rigidbodyDoll.velocity.y) < 0.3f)
        {
            if (_controller.IsMoved && !_isPunched)
            {

                Vector3 dir = transform.up * _controller.MoveDir.y * 50;
                dir = (transform.up + transform.right);
                Debug.Log(dir);
                // x scales by MoveDir.x, and y and z by MoveDir.y. With up (0,1,0), right (1,0,0)
                // and MoveDir (0.5, 1), this gives (0.5, 1, 0) * 50 = (25, 50, 0).
                _rigidbodyDoll.velocity = new Vector3(dir.x * _controller.MoveDir.x, dir.y * _controller.MoveDir.y, dir.z * _controller.MoveDir.y) * 50;

                // IsMoved stays true after the handover, so this flag is what stops a second
                // launch.
                _isPunched = true;
                if (_animator)
                    _animator.enabled = false;
                _ragDoll.SetActive(true);
                StartCoroutine(WaitEnd());
                AudioManager.Instance.PlaySounds(AudioManager.Instance.Clips[2]);
            }
        }
    }

    private void OnDestroy()
    {
        // The controller is shared through ControllerManager, so clearing it lets the next scene's
        // Start begin from zero.
        _controller.Clear();
    }
    private IEnumerator WaitEnd ()
    {
        yield return new WaitForSeconds (3f);
        _end.EndGame();
    }
}
