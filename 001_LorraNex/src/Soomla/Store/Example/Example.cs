/*
 * On start, creates the store event handler, whose constructor subscribes its callbacks.
 */
using UnityEngine;
using Soomla;

namespace Soomla.Store.Example
{
	public class Example : MonoBehaviour {

		void Start() {
			new ExampleEventHandler();
		}
	}
}
