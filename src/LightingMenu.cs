/*
 * Applies a serialized force to the LightingManager on the same GameObject. Awake fetches the
 * manager so that it exists by the time Start sets Force.
 */
using UnityEngine;

[RequireComponent(typeof(LightingManager))]
public class LightingMenu : MonoBehaviour {
    private LightingManager manager;

    [SerializeField]
    private float Force = 1f;

	void Awake () {
        manager = GetComponent<LightingManager>();
    }

    void Start()
    {
        manager.Force = Force;
    }

    // Update is called once per frame
    void Update () {
	
	}
}
