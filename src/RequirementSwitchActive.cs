/*
 * Shows or hides this game object according to a configured requirement, with an optional alpha
 * fade. Start builds a predicate from the requirement, applies its current result without
 * animation, and subscribes to the predicate's recheck so that later changes reapply it with
 * animation. OnDestroy unsubscribes. Outside code can drive the same state through SetSwitch.
 */
using UnityEngine;

using com.torvinex.wolf.config;

public class RequirementSwitchActive : MonoBehaviour
{
    public string RequirementId;

    [SerializeField]
    private bool Inverted;

    [SerializeField]
    public float AlphaTweenTime;

    private BasePredicate predicate;
    /// <summary>
    /// Starts true, so an object that should be active on the first evaluation is left untouched.
    /// Only a change from the last applied state does anything.
    /// </summary>
    private bool wasActive = true;

    private void Start() {
        RequirementTemplate template = Config.Shared.GetRequirementById(RequirementId);
        predicate = BasePredicate.Create(template);

        if (Session.HasProfile) {
            UpdateSwitch(false);

            if (predicate != null) {
                predicate.AttachUserRecheck (HandleChanged);
            }
            else {
                Logger.Error(45, "No predicate created for requirement id " + RequirementId + " on requirement switch " + this);
            }
        }
    }

    private void OnDestroy() {
        if (Session.HasProfile && predicate != null) {
            predicate.DetachUserRecheck (HandleChanged);
        }
    }

    void HandleChanged() {
        UpdateSwitch (true);
    }

    private void UpdateSwitch(bool animate) {
        Requirements.EvalResult results = Requirements.Eval (predicate);
        // XOR flips the result when Inverted is set: Passed true with Inverted true gives false,
        // which hides the object.
        bool shouldBeActive = results.Passed ^ Inverted;

        SetSwitch (shouldBeActive, animate);
    }

    // for outside uses
    public void SetSwitch(bool shouldBeActive, bool animate) {
        if (wasActive != shouldBeActive) {
            wasActive = shouldBeActive;

            if (AlphaTweenTime > 0 && animate) {
                if (!gameObject.GetComponent<UIWidget>()) {
                    gameObject.AddComponent<UIWidget>();
                }

                if (shouldBeActive) {
                    gameObject.SetActive (true);
                    var tWeen = TweenAlpha.Begin(gameObject, AlphaTweenTime, 1.0f);
                    // TweenAlpha.Begin reuses the tweener already on the object, so clearing
                    // onFinished drops a pending deactivate left by an earlier fade-out.
                    tWeen.onFinished.Clear();
                }
                else {
                    var tWeen = TweenAlpha.Begin(gameObject, AlphaTweenTime, 0.0f);
                    tWeen.SetOnFinished(() => {
                         gameObject.SetActive (false);
                    });
                }
            }
            else {
                gameObject.SetActive (shouldBeActive);
            }
        }
    }
}
