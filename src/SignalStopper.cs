/*
 * Holds cars at a signal: while the collider is enabled, each car that enters is braked and
 * queued, and switching the collider off releases and clears the queue.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SignalStopper : MonoBehaviour {

	private List<Car> carsStopped = new List<Car>();

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}

	void AccelateCar(){
		foreach(Car car in carsStopped){
			if(car != null)
				car.Accelarate();
		}
		carsStopped.Clear();
	}

	public void ToggleStopper(){
		if (GetComponent<Collider>().enabled){
			GetComponent<Collider>().enabled = false;

			AccelateCar();
		}
		else
		{
			GetComponent<Collider>().enabled = true;
		}
	}
	
	public void Reset(){
		if (!GetComponent<Collider>().enabled) {
			GetComponent<Collider>().enabled = true;
		}
	}

	void OnTriggerEnter(Collider collider){
		Car car = collider.transform.parent.GetComponent<Car>();
		// Passes the number of cars already waiting, so the first car gets 0 and the second gets
		// 1.
		car.Break(carsStopped.Count);
		carsStopped.Add(car);
	}
}
