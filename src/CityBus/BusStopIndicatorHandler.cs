/*
 * Drives a HUD strip between a current-stop icon and a next-stop icon. The state moves from Stop1
 * to Moving on StartMovement, and from Moving to Stop2 on ReachedBusStop2. A new stand name sends
 * Stop2 back to Moving. A looping coroutine resets all colours on each pass and then highlights
 * according to the state.
 */
using CityBus;
using System.Collections;
using UnityEngine;

namespace CityBus {
public class BusStopIndicatorHandler : MonoBehaviour
{
	public UISprite busStop1;
	public UISprite busStop2;
	public UISprite[] busStopDots;
	public Color normalColor;
	public Color indicationColor;
	public Color redColor;
	public Color greenColor;
	public BusStopIndicationState currentIndicationState = BusStopIndicationState.Stop1;
	public UILabel stop1Label;
	public UILabel stop2Label;
	string stop1Text = "Start";
	string stop2Text = "Start";

	void Start ()
	{
		UpdateTexts ();
		StartCoroutine (Indication ());
	}

	/// <summary>
	/// In Moving, each 0.5s pass lights one dot and moves on, wrapping with modulo; with 5 dots the
	/// index runs 0 to 4 and back to 0. In a stop state, the icon stays in its base colour for
	/// 0.5s, is highlighted for 0.5s and then for 0.5s more, which makes it blink.
	/// </summary>
	IEnumerator Indication ()
	{
		int currentIndex = 0;
		int dotCount = busStopDots.Length;

		while (true) {
			ResetColor ();
			switch (currentIndicationState) {
			case BusStopIndicationState.Moving:
				{					
					busStopDots [currentIndex].color = indicationColor;
					currentIndex += 1;
					currentIndex %= dotCount;
				}
				break;
			case BusStopIndicationState.Stop1:
				{
					yield return new WaitForSeconds (0.5f);
					busStop1.color = indicationColor;
					yield return new WaitForSeconds (0.5f);
				}
				break;
			case BusStopIndicationState.Stop2:
				{
					yield return new WaitForSeconds (0.5f);
					busStop2.color = indicationColor;
					yield return new WaitForSeconds (0.5f);
				}
				break;
			}			
			yield return new WaitForSeconds (0.5f);
		}
	}

	void ResetColor ()
	{
		busStop1.color = greenColor;
		busStop2.color = redColor;
		for (int i = 0; i < busStopDots.Length; i++) {
			busStopDots [i].color = normalColor;
		}
	}

	/// <summary>
	/// The old next-stop name becomes the current one, and the given name becomes the next.
	/// </summary>
	public void RegisterNextBusStand (string nextBusStandName)
	{
		
		stop1Text = stop2Text;
		stop2Text = nextBusStandName;
		UpdateTexts ();
		if (currentIndicationState == BusStopIndicationState.Stop2) {
			currentIndicationState = BusStopIndicationState.Moving;
		}
	}

	/// <summary>
	/// Only Stop1 leads to Moving here, so calls made in any other state change nothing.
	/// </summary>
	public void StartMovement ()
	{
		if (currentIndicationState == BusStopIndicationState.Stop1) {
			
			currentIndicationState = BusStopIndicationState.Moving;
		}
	}

	public void ReachedBusStop2 ()
	{
		if (currentIndicationState == BusStopIndicationState.Moving) {
			currentIndicationState = BusStopIndicationState.Stop2;
		}
	}

	void UpdateTexts ()
	{
		stop1Label.text = stop1Text;
		stop2Label.text = stop2Text;
	}
}
}
