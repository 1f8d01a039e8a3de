/*
 * Hub between tutorial strategies and scene highlight points. It keeps three things: the set of
 * points whose particles are on, a list of click handlers for each point, and the running strategy
 * for each StrategyName. Points call PointNoticed when clicked and react to
 * ParticlesEnableChanged. Strategies call back through the IStrategyContext members to light
 * points and subscribe to clicks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class HighlightMediator : IHighlightMediator, IHighlights, IStrategyContext
    {
        private readonly HashSet<PointName> _enabledParticles = new HashSet<PointName>();
        private readonly Dictionary<PointName, List<global::System.Action>> _subsDictionary = new Dictionary<PointName, List<global::System.Action>>();
        private readonly Dictionary<StrategyName, IStrategy> _workingStrategies = new Dictionary<StrategyName, IStrategy>();

        [Dependency]
        public IHighlightFactory HighlightFactory { private get; set; }


        /// <summary>
        /// Starts with an empty handler, so it can be raised with no subscribers and no null check.
        /// </summary>
        public event global::System.Action<PointName,bool> ParticlesEnableChanged = (x,b)=>{};

        bool IHighlightMediator.IsParticlesActiveFor(PointName name)
        {
            return _enabledParticles.Contains(name);
        }

        void IHighlightMediator.PointNoticed(PointName name)
        {
            if (_subsDictionary.ContainsKey(name))
            {
                var list = _subsDictionary[name];
                // Handlers are copied to an array first because they often unsubscribe themselves
                // or subscribe others during the loop, which would otherwise change the list being
                // enumerated.
                var array = list.ToArray();
                foreach (var action in array)
                {
                    action.Invoke();
                }
            }
        }


       void  IStrategyContext.SetParticlesEnabled(PointName name,bool toTrue)
        {
            if (toTrue)
            {
                if (!_enabledParticles.Contains(name))
                {
                    _enabledParticles.Add(name);
                }
            }

            else
            {
                if (_enabledParticles.Contains(name))
                {
                    _enabledParticles.Remove(name);
                }
            }

            // Raised even when the state did not change. HighlightPoint ignores repeats through
            // its own _particlesEnabled flag.
            ParticlesEnableChanged(name, toTrue);
        }


       void IHighlights.StartHighlightingScheme(StrategyName name)
        {

            // A scheme already running under this name is stopped and replaced, so each name has
            // at most one live strategy.
            if (_workingStrategies.ContainsKey(name))
            {
                _workingStrategies[name].Stop();
                _workingStrategies.Remove(name);
            }
            var strategy = HighlightFactory.CreateStartegyByName(name);
            _workingStrategies.Add(name,strategy);
            strategy.Run(this);
        }

     void IHighlights.StopHighlightingScheme(StrategyName name)
        {
            if (_workingStrategies.ContainsKey(name))
            {
                _workingStrategies[name].Stop();
                _workingStrategies.Remove(name);
            }
        }

       void IStrategyContext.SubscribeForClickEvent(global::System.Action action, PointName pointToClick)
        {


            if (_subsDictionary.ContainsKey(pointToClick))
            {
                // Each delegate, meaning the same method and target, is added at most once per
                // point, so subscribing it again does not make it run twice per click.
                if (!_subsDictionary[pointToClick].Contains(action))
                {
                    _subsDictionary[pointToClick].Add(action);
                }
            }
            else
            {
                List<global::System.Action> actions;
                actions = new List<global::System.Action> { action };
                _subsDictionary.Add(pointToClick,actions);
            }


        }

      void IStrategyContext.UnSubscribeForClickEvent(global::System.Action action, PointName pointToClick)
        {

            if (_subsDictionary.ContainsKey(pointToClick))
            {
                _subsDictionary[pointToClick].Remove(action);
                // Empty lists are dropped, so PointNoticed finds no entry for a point with no
                // handlers. Removing an absent handler or point does nothing.
                if (_subsDictionary[pointToClick].Count==0)
                {
                    _subsDictionary.Remove(pointToClick);
                }
            }

        }
    }
}
