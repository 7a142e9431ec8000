using UnityEngine;

// The study's scene component: when present, the kitchen loader runs the study set-up
public class StudyManager : MonoBehaviour
{
}
