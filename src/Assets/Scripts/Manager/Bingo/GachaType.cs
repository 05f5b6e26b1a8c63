// GachaManager.getGacha 의 번호: 0은 확률로 뽑기
public enum GachaType
{
    Purple = 0,
}
