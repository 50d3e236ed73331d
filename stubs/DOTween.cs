// Replacement for DOTween (DG.Tweening): sequences of linear tweens on transforms and text alpha, run in game time.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Takes its start value when it starts and reaches its end value after its duration.
    /// </summary>
    public class Tween
    {
        internal readonly float duration;
        private readonly Func<Action<float>> _begin;
        private Action<float> _apply;

        internal Tween(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            _begin = begin;
        }

        internal void Run(float elapsed)
        {
            _apply = _apply ?? _begin();
            // Progress is linear, unlike DOTween's default OutQuad ease: a 0.5 s tween at 0.2 s is
            // 0.4 of the way, and a zero duration jumps straight to the end value.
            _apply(duration <= 0 ? 1 : Math.Min(1, elapsed / duration));
        }
    }

    /// <summary>
    /// Starts on the next frame, runs its steps in order (a joined tween with the step before it)
    /// and is killed when done.
    /// </summary>
    public class Sequence
    {
        private readonly List<List<Tween>> _steps = new List<List<Tween>>();
        private Action _onStart;
        private Action _onKill;
        private bool _started;
        private int _step;
        private float _stepTime;

        public Sequence OnStart(Action action)
        {
            _onStart = action;
            return this;
        }

        public Sequence OnKill(Action action)
        {
            _onKill = action;
            return this;
        }

        public Sequence Append(Tween tween)
        {
            _steps.Add(new List<Tween> { tween });
            return this;
        }

        public Sequence Join(Tween tween)
        {
            if (_steps.Count == 0) return Append(tween);
            _steps[_steps.Count - 1].Add(tween);
            return this;
        }

        /// <summary>
        /// True once the sequence is done.
        /// </summary>
        internal bool Tick(float deltaTime)
        {
            if (!_started)
            {
                _started = true;
                _onStart?.Invoke();
            }
            _stepTime += deltaTime;
            while (_step < _steps.Count)
            {
                var step = _steps[_step];
                step.ForEach(t => t.Run(_stepTime));
                var length = step.Max(t => t.duration);
                if (_stepTime < length) return false;
                _stepTime -= length;
                _step++;
            }
            _onKill?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Sequence> Running = new List<Sequence>();

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Running.Add(sequence);
            return sequence;
        }

        internal static void Tick(float deltaTime)
        {
            foreach (var sequence in Running.ToList())
            {
                var done = true;
                Player.Guard(() => done = sequence.Tick(deltaTime));
                if (done) Running.Remove(sequence);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(duration, () =>
            {
                var start = target.localScale;
                return t => target.localScale = start + (endValue - start) * t;
            });
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            return new Tween(duration, () =>
            {
                var start = target.position.y;
                return t =>
                {
                    var position = target.position;
                    position.y = start + (endValue - start) * t;
                    target.position = position;
                };
            });
        }

        public static Tween DOFade(this TextMeshPro target, float endValue, float duration)
        {
            return new Tween(duration, () =>
            {
                var start = target.color.a;
                return t => target.color.a = start + (endValue - start) * t;
            });
        }
    }
}
