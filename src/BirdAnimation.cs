/*
 * Flies a bird from a random point on one side to a random point on the other side, then hides its
 * model. Start places it at a random point with the scale that matches that point's index.
 * SetReqScaleAndTarget then gives SimpleMovement the opposite-side target, a scale and a speed.
 * Update only watches for arrival or for underwater mode turning on.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SimpleMovement))]
public class BirdAnimation : MonoBehaviour
{
    public List<Transform> rightSidePoints;
    public List<Transform> leftSidePoints;
    /// <summary>
    /// Read with the same index as either point list, so it needs at least as many entries as the
    /// longer of the two.
    /// </summary>
    public List<Vector3> scaleValues;

    private bool isLeftSide;
    SimpleMovement simpleMovement;
    bool isValuesSet = false;
    Transform bird;
    // Start is called before the first frame update
    void Start()
    {
        bird = transform.GetChild(0);
        float randomValue = Random.Range(0.8f, 1f);
        bird.GetComponent<Animation>()["Pelicon_fly_Loop_01"].speed = randomValue;
        simpleMovement = transform.GetComponent<SimpleMovement>();
        
        // Integer Random.Range excludes its max, so this is 0 or 1, an even chance for each side.
        int sideIndex = Random.Range(0, 2);
        int randIndex = 0;
        if (sideIndex == 1)
        {
            isLeftSide = false;
            randIndex = Random.Range(0, rightSidePoints.Count);
            transform.position = rightSidePoints[randIndex].position;
        }
        else
        {
            isLeftSide = true;
            randIndex = Random.Range(0, leftSidePoints.Count);
            transform.position = leftSidePoints[randIndex].position;
        }
        transform.localScale = scaleValues[randIndex];
        SetReqScaleAndTarget();
    }

    // Update is called once per frame
    void Update()
    {
        if (simpleMovement.IsReachedTarget())
        {
            simpleMovement.StopTranslate();
            bird.gameObject.SetActive(false);
        }
        // isValuesSet makes this stop-and-hide run only once, on the first frame underwater mode
        // is seen on.
        if(GlobalVariables.GetInstance().isUnderWaterEnabled && !isValuesSet)
        {
            isValuesSet = true;
            simpleMovement.StopTranslate();
            bird.gameObject.SetActive(false);
        }
    }

    void SetReqScaleAndTarget()
    {
        int randIndex = 0;
        Transform targetTransform;
        // The target comes from the side opposite the start, so the bird always crosses over. Its
        // index also picks the scale the bird moves toward.
        if (!isLeftSide)
        {
            randIndex = Random.Range(0, leftSidePoints.Count);
            targetTransform = leftSidePoints[randIndex];
        }
        else
        {
            randIndex = Random.Range(0, rightSidePoints.Count);
            targetTransform = rightSidePoints[randIndex];
        }
        simpleMovement.SetTargetPoint(targetTransform.position);
        simpleMovement.SetTargetScale(true, scaleValues[randIndex]);
        float speed = Random.Range(18f, 30f);
        simpleMovement.StartTranslate(true, speed, false);
        transform.LookAt(targetTransform);
    }
}
