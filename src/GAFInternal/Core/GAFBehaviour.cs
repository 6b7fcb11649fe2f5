/*
 * Lazily looks up the Transform, MeshRenderer and MeshFilter on this GameObject and caches each
 * one for reuse. The RequireComponent attributes make Unity add the renderer and filter, so these
 * lookups have something to find.
 */
#pragma warning disable

namespace GAFInternal.Core
{
  using UnityEngine;

  [RequireComponent(typeof(MeshRenderer))]
  [RequireComponent(typeof(MeshFilter))]
  [AddComponentMenu("")]
  public class GAFBehaviour : MonoBehaviour
  {
    public Transform  cachedTransform
    {
      get
      {
        // Unity's boolean check is false for a reference that was never fetched or has been
        // destroyed, so either case triggers a fresh GetComponent.
        if (!m_CachedTransform)
        {
          m_CachedTransform = GetComponent<Transform>();
        }

        return m_CachedTransform;
      }
    }

    public MeshRenderer  cachedRenderer
    {
      get
      {
        if (!m_CachedRenderer)
        {
          m_CachedRenderer = GetComponent<MeshRenderer>();
        }

        return m_CachedRenderer;
      }
    }

    public MeshFilter  cachedFilter
    {
      get
      {
        if (!m_CachedFilter)
        {
          m_CachedFilter = GetComponent<MeshFilter>();
        }

        return m_CachedFilter;
      }
    }

    private Transform  m_CachedTransform;
    private MeshRenderer  m_CachedRenderer;
    private MeshFilter  m_CachedFilter;
  }
}
