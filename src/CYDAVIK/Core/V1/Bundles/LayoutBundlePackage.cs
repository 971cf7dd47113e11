/*
 * Empty subclass that adds no members to the V1 BundlePackage base.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Bundles
{
    public class LayoutBundlePackage : BundlePackage
    {
    }
}
