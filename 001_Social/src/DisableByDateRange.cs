/*
 * Keeps its game object active only while today falls inside one of two windows picked by the
 * type, and deactivates it in Awake otherwise. IsDateRangeActive reports the outcome.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CydeVik.Logging;

public class DisableByDateRange : MonoBehaviour {

	public enum Type {
		CHRISTMAS,
		BIRTHDAY
	}
	public Type type;

	private DateTime startDate1;
	private DateTime endDate1;
	private DateTime startDate2;
	private DateTime endDate2;
	private bool dateRangeActive = false;

	void Awake () {
		switch(type) {
		case Type.CHRISTMAS:
			// The first window runs from this year into next January and the second from last year
			// into this January, so an early-January day still matches.
			startDate1 = new DateTime(DateTime.Now.Year, 12, 1);
			endDate1 = new DateTime(DateTime.Now.Year + 1, 1, 6);
			startDate2 = new DateTime(DateTime.Now.Year - 1, 12, 15);
			endDate2 = new DateTime(DateTime.Now.Year, 1, 6);
			break;
		case Type.BIRTHDAY:
			startDate1 = new DateTime(DateTime.Now.Year, 4, 1);
			endDate1 = new DateTime(DateTime.Now.Year, 5, 30);
			startDate2 = new DateTime(DateTime.Now.Year, 4, 21);
			endDate2 = new DateTime(DateTime.Now.Year, 5, 30);
			break;
		}

		// The time of day is dropped so that an end date held at midnight still counts as inside
		// for that whole day.
		DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
	
		if(now.CompareTo(startDate1) >= 0 && now.CompareTo(endDate1) <= 0 || now.CompareTo(startDate2) >= 0 && now.CompareTo(endDate2) <= 0) {
			Log.Debug("Date range detected");
			dateRangeActive = true;
		}
		else {
			Log.Debug("Date range not detected");
			dateRangeActive = false;
			gameObject.SetActive(false);
		}
	}

	public bool IsDateRangeActive() {
		return dateRangeActive;
	}

}
