/*
 * Shows one object in isolation: FocusOn moves the object to the "Focus" layer, starts a copy of
 * the main camera that renders only that layer, and sets targets for an orbit pivot at the
 * object's bounds center, a light and a backdrop. Update eases all of these toward their targets.
 * While interaction is allowed, it also lets the scroll wheel zoom and a left-button drag orbit.
 * StopFocus aims everything back at the starting view, and CheckFocusStopped then calls EndFocus
 * to restore the layers and the listed objects and behaviours. FocusOn must run first, since
 * StopFocus reads the camera that FocusOn stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prilevan.Unity.ExtensionMethods;

public class FocusManager : MonoBehaviour {
    public GameObject[] ObjectsToDisableWhenFocused;
    public MonoBehaviour[] BehavioursToDisableWhenFocused;
    public Material backgroundMaterial;
    // zoom parameters
    public float yawSensitivity = 5f;
    public float pitchSensitivity = 5f;
    public float zoomSensitivity = 5f;
    [HideInInspector]
    public bool isFocused = false;
    /// <summary>
    /// Cleared by StopFocus so input stops while Update keeps easing everything back; isFocused
    /// stays true until EndFocus runs.
    /// </summary>
    private bool interactionAllowed = false;

    // object devant lequel on veut focus
    private GameObject GameObjectToFocusOn;
    private GameObject initialCamera;
    // on crée une caméra d'où on voit l'objet en question
    private GameObject focusCamera;
    // on voudra bouger la focus caméra en position sphérique par rapport au centre de l'objet en question
    private Vector3 focusCameraTarget_cofRef;
    private Vector3 focusCameraVelocity;
    private Vector3 initialFocusCameraTarget_cofRef;
    // on veut aussi gérer les rotations de l'objet en question
    private Dictionary <GameObject, int> initialGameObjectToFocusOnLayers;
	private GameObject centerOfFocus;
	private Vector3 centerOfFocusTargetEulerAngles;
	private float centerOfFocusEulerAnglesVelocity_x;
	private float centerOfFocusEulerAnglesVelocity_y;
    private GameObject focusLight;
    private float focusLightIntensityTarget;
    private float focusLightIntensityVelocity;
    private GameObject screenBackground;
    private float backgroundAlphaTarget;
    private float backgroundAlphaVelocity;
    /// <summary>
    /// Sign of the camera's local z and the nearest z that zoom may reach, both set in FocusOn and
    /// used to clamp zoom in Update.
    /// </summary>
    private float zPosSign;
    private float zPosBound;

    /// <summary>
    /// Rotating the pivot orbits the camera around the focused object, together with the light and
    /// backdrop parented to the camera.
    /// </summary>
    void Awake() {
        centerOfFocus = new GameObject();
        centerOfFocus.name = "Center Of Focus";
        focusCamera = new GameObject();
        focusCamera.name = "Focus Camera";
        focusCamera.AddComponent<Camera>();
        focusCamera.transform.parent = centerOfFocus.transform;

        focusLight = new GameObject();
        focusLight.name = "Focus Light";
        focusLight.AddComponent<Light>();
        focusLight.light.type = LightType.Directional;
        focusLight.light.intensity = 0;
        focusLight.light.cullingMask = 1 << LayerMask.NameToLayer("Focus");
        focusLight.transform.parent = focusCamera.transform;

        screenBackground = GameObject.CreatePrimitive(PrimitiveType.Quad);
        screenBackground.name = "Screen background";
        screenBackground.transform.parent = focusCamera.transform;
        // A copy, so fading its alpha leaves the backgroundMaterial asset unchanged; that asset's
        // alpha is the fade-in target.
        screenBackground.renderer.material = new Material(backgroundMaterial);
        // Faces the focus camera; FocusOn scales it to cover the view from just inside the far
        // plane, behind the focused object.
        screenBackground.transform.localEulerAngles = new Vector3(0, 0, 0);
        screenBackground.layer = LayerMask.NameToLayer("Focus");

        initialGameObjectToFocusOnLayers = new Dictionary<GameObject, int>();

        focusCamera.SetActive(false);
    }

    public void FocusOn (GameObject goToFocus) {

        GameObjectToFocusOn = goToFocus;
        Bounds b = GameObjectToFocusOn.ComputeRenderingAABB();

        initialCamera = Camera.main.gameObject;

        focusCamera.SetActive(true);
        focusCamera.camera.CopyFrom(initialCamera.camera);
        focusCamera.camera.cullingMask = 1 << LayerMask.NameToLayer("Focus");

        screenBackground.transform.localPosition = new Vector3(0, 0, focusCamera.camera.farClipPlane - .1f);
        // Frustum height at the quad's distance, so the quad fills the view: far plane 1000 and a
        // 60° field of view give 2 × 999.9 × tan 30° ≈ 1154.6, and aspect 16/9 makes the width ≈
        // 2052.6.
        float backgroundHeight = 2 * screenBackground.transform.localPosition.z * Mathf.Tan(focusCamera.camera.fieldOfView * Mathf.Deg2Rad / 2);
        screenBackground.transform.localScale = new Vector3(backgroundHeight * focusCamera.camera.aspect, backgroundHeight, 1);
        focusCamera.camera.depth = focusCamera.camera.depth + 1;
        focusCamera.camera.clearFlags = CameraClearFlags.SolidColor;
        
        centerOfFocus.transform.position = b.center;
        // Pivot and camera both take the main camera's rotation, and the camera takes its
        // position, so the first frame matches the main view.
        centerOfFocus.transform.rotation = initialCamera.transform.rotation;
        focusCamera.transform.position = initialCamera.transform.position;
        focusCamera.transform.rotation = initialCamera.transform.rotation;

        // Cleared first because Dictionary.Add throws on a key left from an earlier focus; layers
        // are saved before being overwritten so EndFocus can restore them.
        initialGameObjectToFocusOnLayers.Clear();
        GameObjectToFocusOn.ActRecursively(go => { initialGameObjectToFocusOnLayers.Add(go, go.layer); });
        int focusLayer = LayerMask.NameToLayer("Focus");
        GameObjectToFocusOn.ActRecursively(go => { go.layer = focusLayer; });

        foreach (GameObject go in ObjectsToDisableWhenFocused)
            go.SetActive(false);
        foreach (MonoBehaviour mb in BehavioursToDisableWhenFocused)
            mb.enabled = false;

        // Mathf.Sign gives 1 for zero too; the bound is the bounds' radius plus the near plane on
        // that side, e.g. radius 2, near 0.3 and sign -1 give -2.3.
        zPosSign = Mathf.Sign(focusCamera.transform.localPosition.z);
        zPosBound = zPosSign * b.extents.magnitude + zPosSign * focusCamera.camera.nearClipPlane;

        // Uses the narrower field of view: at aspect 0.5, a 60° field gives a 15° half angle
        // instead of 30°.
        float halfFOV = focusCamera.camera.fieldOfView * Mathf.Min(1, focusCamera.camera.aspect) / 2f;
        float tanHalfFOV = Mathf.Tan(halfFOV * Mathf.Deg2Rad);
        // Distance at which a sphere of the bounds' radius fits the view: radius 2 at a 30° half
        // angle gives 2 / 0.577 ≈ 3.46; the zero x and y slide the camera onto the axis through
        // the bounds center.
        focusCameraTarget_cofRef = new Vector3(0, 0, zPosSign * b.extents.magnitude / tanHalfFOV);
        centerOfFocusTargetEulerAngles = centerOfFocus.transform.eulerAngles;
        initialFocusCameraTarget_cofRef = focusCamera.transform.localPosition;

        Color backgroundColor = screenBackground.renderer.material.color;
        screenBackground.renderer.material.color = new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, 0);
        backgroundAlphaTarget = backgroundMaterial.color.a;

        focusLightIntensityTarget = .2f;

        isFocused = true;
        interactionAllowed = true;
    }

    public void StopFocus () {
        interactionAllowed = false;
        // Targets return to the main camera's angles and the starting offset, while the backdrop
        // and light fade to zero.
        centerOfFocusTargetEulerAngles = initialCamera.transform.eulerAngles;
        focusCameraTarget_cofRef = initialFocusCameraTarget_cofRef;
        backgroundAlphaTarget = 0;
        focusLightIntensityTarget = 0;
        StartCoroutine(CheckFocusStopped());
    }

    /// <summary>
    /// Polls once a frame, calls EndFocus on the first frame where every test passes, then stops.
    /// </summary>
    IEnumerator CheckFocusStopped() {
        while (true) {
            // Compares the alpha target, not the actual alpha, so the backdrop can still be fading
            // when focus ends. Pitch and yaw compare across the 0/360 wrap; roll is not compared,
            // since the orbit always levels it.
            if (Mathf.Abs(Mathf.DeltaAngle(centerOfFocus.transform.eulerAngles.x, initialCamera.transform.eulerAngles.x)) < .05f &&
                Mathf.Abs(Mathf.DeltaAngle(centerOfFocus.transform.eulerAngles.y, initialCamera.transform.eulerAngles.y)) < .05f &&
                Vector3.Distance(focusCamera.transform.localPosition, initialFocusCameraTarget_cofRef) < .05f &&
                backgroundAlphaTarget < .05f &&
                focusLight.light.intensity < .05f) {

                    EndFocus();
                    break;
                }
            yield return null;
        }
    }

    /// <summary>
    /// Sets every listed object active and every listed behaviour enabled, whatever their state was
    /// before FocusOn.
    /// </summary>
    void EndFocus () {
        isFocused = false;

        focusCamera.SetActive(false);
        GameObjectToFocusOn.ActRecursively(go => { go.layer = initialGameObjectToFocusOnLayers[go]; });
        foreach (GameObject go in ObjectsToDisableWhenFocused)
            go.SetActive(true);
        foreach (MonoBehaviour mb in BehavioursToDisableWhenFocused)
            mb.enabled = true;
    }

    void Update () {
        if (isFocused) {
            if (interactionAllowed) {
                // The wheel moves the target z by its delta times zoomSensitivity, clamped to stay
                // beyond zPosBound: with sign -1 and bound -2.3, a target of -1.8 becomes -2.3.
                float newZTarget = focusCameraTarget_cofRef.z + Input.GetAxis("Mouse ScrollWheel") * zoomSensitivity;
                if (zPosSign > 0) newZTarget = Mathf.Max(zPosBound, newZTarget);
                else newZTarget = Mathf.Min(zPosBound, newZTarget);
                focusCameraTarget_cofRef = new Vector3(0, 0, newZTarget);

                if (Input.GetMouseButton(0)) {
                    // Angles read from a transform lie in 0 to 360, so 350 becomes -10 before the
                    // ±85 clamp, which stops the orbit short of straight up or down.
                    centerOfFocusTargetEulerAngles += new Vector3(-Input.GetAxis("Mouse Y") * pitchSensitivity, Input.GetAxis("Mouse X") * yawSensitivity, 0);
                    while (centerOfFocusTargetEulerAngles.x > 180) centerOfFocusTargetEulerAngles.x -= 360;
                    while (centerOfFocusTargetEulerAngles.x < -180) centerOfFocusTargetEulerAngles.x += 360;

                    if (centerOfFocusTargetEulerAngles.x > 85) centerOfFocusTargetEulerAngles.x = 85;
                    if (centerOfFocusTargetEulerAngles.x < -85) centerOfFocusTargetEulerAngles.x = -85;
                }
            }
                // Everything eases with a 0.1 s smooth time, including after StopFocus has blocked
                // input.
                Color backgroundColor = screenBackground.renderer.material.color;
                screenBackground.renderer.material.color = new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, Mathf.SmoothDamp(backgroundColor.a, backgroundAlphaTarget, ref backgroundAlphaVelocity, .1f));
                focusLight.light.intensity = Mathf.SmoothDamp(focusLight.light.intensity, focusLightIntensityTarget, ref focusLightIntensityVelocity, .1f);

                focusCamera.transform.localPosition = Vector3.SmoothDamp(focusCamera.transform.localPosition, focusCameraTarget_cofRef, ref focusCameraVelocity, .1f);
                // SmoothDampAngle takes the short way across 0/360, and roll is set to 0 each
                // frame.
                centerOfFocus.transform.eulerAngles = new Vector3(
                    Mathf.SmoothDampAngle(centerOfFocus.transform.eulerAngles.x, centerOfFocusTargetEulerAngles.x, ref centerOfFocusEulerAnglesVelocity_x, .1f),
                    Mathf.SmoothDampAngle(centerOfFocus.transform.eulerAngles.y, centerOfFocusTargetEulerAngles.y, ref centerOfFocusEulerAnglesVelocity_y, .1f),
                    0);
        }
    }
}
