/*
 * Uses NativeBannerAdLifecycle behavior unchanged and adds no members of its own.
 */
using OBTAVEL.ADS.Core;
using OBTAVEL.SceneManagement;
using UnityEngine;

namespace OBTAVEL.ADS
{
    public class NativeBannerLifecycle : NativeBannerAdLifecycle
    {
    }
}
