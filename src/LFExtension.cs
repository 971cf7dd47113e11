using System;
using System.Collections.Generic;
using System.Reflection;

public static class LFExtension 
{
    public static FieldInfo[] GetFieldInfosIncludingBaseClasses(this Type type, BindingFlags bindingFlags)
    {
        FieldInfo[] fieldInfos = type.GetFields(bindingFlags);
        
        // If this class doesn't have a base, don't waste any time
        if (type.BaseType == typeof (object)) 
        {
            return fieldInfos;
        }
        
        List<FieldInfo> fieldInfoList = new List<FieldInfo>(fieldInfos);
        while (type.BaseType != typeof(object)) 
        {
            type = type.BaseType;
            fieldInfos = type.GetFields(bindingFlags);
            for(int i = 0; i < fieldInfos.Length; i++)
            {
                // Look for a duplicate field (Inherited classes can hide parent class members)
                bool found = false;
                for(int j = 0; j < fieldInfoList.Count; j++)
                {
                    // Do not add the fieldInfo to the list if it is a duplicate
                    if(fieldInfoList[j].DeclaringType == fieldInfos[i].DeclaringType && fieldInfoList[j].Name == fieldInfos[i].Name)
                    {
                        found = true;
                        break;
                    }
                }
        
                if(!found)
                {
                    fieldInfoList.Add(fieldInfos[i]);
                }
            }
        }
        return fieldInfoList.ToArray();
    }
}
