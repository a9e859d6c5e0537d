/*
 * Pet version numbers for server and local, and a delete-local flag.
 */
using UnityEngine;
public class PublicData
{
    public int serverPetVersion = 1;//服务器端版本号

    public int localPetVersion = 2;	//本地版本号

    public bool isNeedDeletLocal = false;//是否需要重新加载新宠物，删除本地已有宠物
}
