/*
 * Keeps one kernel object alive across scene loads and exposes a static event aggregator that is
 * created on first read. A second kernel's Awake throws instead of replacing Instance.
 */
using ObvoTra.Kernel;
using UnityEngine;

namespace ObvoTra.Kernel
{
    public class ObvoTraKernel : MonoBehaviour
    {
        private static IEventAggregator _eventAggregator;

        public static ObvoTraKernel Instance { get; set; }
        
        private void Awake()
        {

            if (Instance != null)
            {
                throw new System.Exception("Loading Kernel twice is not a good practice!");
            }
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }


        public static IEventAggregator EventAggregator
        {
            // Assigning null through the setter makes the next read create a fresh
            // EventAggregator.
            get => _eventAggregator ?? (_eventAggregator = new EventAggregator());
            set => _eventAggregator = value;
        }
    }
}
