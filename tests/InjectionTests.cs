/*
 * Tests the Inject extension on a MonoBehaviour. Fields marked FindObject are filled by a
 * scene-wide search, and fields marked GetComponent are filled from the holder's own GameObject.
 * Each test gets a fresh engine with a Marker on a separate object and a Holder beside a Part on
 * another.
 */
using CydeVik.Injection;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in the Engine collection share the engine host, so xUnit runs them one after another.
    /// </summary>
    [Collection("Engine")]
    public class InjectionTests
    {
        public class Marker : MonoBehaviour { }

        public class Part : MonoBehaviour { }

        public class HolderBase : MonoBehaviour
        {
            /// <summary>
            /// hidden is private to HolderBase, so Inject on a Holder must leave it null.
            /// </summary>
            [GetComponent] private Part hidden = null;

            public Part Hidden => hidden;
        }

        public class Holder : HolderBase
        {
            [FindObject] public Marker found;
            [GetComponent] public Part part;
            [GetComponent] public Marker notOnThisObject;
            [FindObject, GetComponent] public Marker both;
        }

        private readonly Marker marker;
        private readonly Holder holder;

        public InjectionTests()
        {
            EngineHost.Reset();
            marker = new GameObject("other").AddComponent<Marker>();
            GameObject go = new GameObject("holder");
            go.AddComponent<Part>();
            holder = go.AddComponent<Holder>();
        }

        [Fact]
        public void InjectFillsMarkedFields()
        {
            holder.Inject();
            Assert.Same(marker, holder.found);
            Assert.Same(holder.GetComponent<Part>(), holder.part);
        }

        [Fact]
        public void GetComponentLooksOnlyOnItsOwnObject()
        {
            holder.Inject();
            Assert.Null(holder.notOnThisObject);
        }

        [Fact]
        public void FindObjectWinsWhenAFieldHasBoth()
        {
            holder.Inject();
            Assert.Same(marker, holder.both);
        }

        [Fact]
        public void FindObjectOverwritesWithNullWhenNoneExists()
        {
            holder.found = marker;
            Object.Destroy(marker.gameObject);
            // Destroy takes effect at the end of a frame, so a frame is run before Inject
            // searches.
            EngineHost.Frame();
            holder.Inject();
            Assert.Null(holder.found);
        }

        [Fact]
        public void PrivateFieldsOfBaseClassesAreSkipped()
        {
            holder.Inject();
            Assert.Null(holder.Hidden);
        }
    }
}
