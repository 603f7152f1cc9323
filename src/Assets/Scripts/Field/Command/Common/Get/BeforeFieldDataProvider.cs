/*
 * Shares one BeforeFieldData through a static field that any code can read or replace.
 */
using UnityEngine;

namespace Field
{
    public static class BeforeFieldDataProvider
    {
        public static BeforeFieldData data;
    }
}
