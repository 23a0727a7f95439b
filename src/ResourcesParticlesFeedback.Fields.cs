using DG.Tweening;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Reborn.TaskManaging;

public partial class ResourcesParticlesFeedback
{
    public static Dictionary<string, int> RESOURCES_COUNTER_DICT;
    protected List<ActiveEffect> activeEffects = new List<ActiveEffect>();
    public Canvas canvas;
    public ResourceParticlePair[] particlesCollection;
    public int particlesLayer;
    public float speed;
    public AnimationCurve speedCurve;
    protected partial class ActiveEffect
    {
        public Vector3 destination;
        public float maxSqrDistanceToTarget;
        public Vector3 origin;
        public ParticleSystem.Particle[] particleArray;
        public UnityEngine.ParticleSystem particles;
        public int particlesCount;
        public float resourcesStep;
        public ResourceTypes type;
    }
    public partial class ResourceParticlePair
    {
        public GFFResourcesBar bar;
        public GameObject particles;
        public int referenceValue;
        public ResourceTypes type;
    }
}
