/*
 * Attaches no behaviour; both of its Unity callbacks are empty.
 */
using UnityEngine;

public class ProfileManager : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
