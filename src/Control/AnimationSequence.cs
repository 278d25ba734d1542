using System;
using System.Collections.Generic;
using UnityEngine;

public class AnimationSequence
{

    private List<AnimationStep> sequence; // Список шагов последовательности 

    private Figure figure; // Фигура по которой проводить анимацтю последовательности

    /// <summary>
    /// Анимация последовательности конструктор класса
    /// </summary>
    /// <param name="figure">Фигура по которой проводить анимацтю последовательности</param>
    public AnimationSequence(Figure figure)
    {
        this.figure = figure;

        sequence = new List<AnimationStep>();
    }

    /// <summary>
    /// Добавление шага к последовательности анимации
    /// </summary>
    /// <param name="nameAnimation">Имя анимации фигуры</param>
    public void AddSequence(string nameAnimation)
    {
        sequence.Add(new AnimationStep(this.figure, nameAnimation, this.figure.Obj.animation.GetClip(nameAnimation).length, 0));
    }

    /// <summary>
    /// Добавление шага к последовательности анимации
    /// </summary>
    /// <param name="nameAnimation">Имя анимации фигуры</param>
    /// <param name="length">Продолжительность анимации</param>
    public void AddSequence(string nameAnimation, float length)
    {
        sequence.Add(new AnimationStep(this.figure, nameAnimation, length, 0));
    }

    /// <summary>
    /// Добавление шага к последовательности анимации
    /// </summary>
    /// <param name="nameAnimation">Имя анимации фигуры</param>
    /// <param name="act">Действие перед началом анимации</param>
    public void AddSequence(string nameAnimation, Action act)
    {
        sequence.Add(new AnimationStep(this.figure, nameAnimation, this.figure.Obj.animation.GetClip(nameAnimation).length, act));
    }

    /// <summary>
    /// Добавление шага к последовательности анимации
    /// </summary>
    /// <param name="nameAnimation">Имя анимации фигуры</param>
    /// <param name="length">Продолжительность анимации</param>
    /// <param name="moveAnimation">Продолжительность движения фигуры</param>
    public void AddSequence(string nameAnimation, float length, float moveAnimation)
    {
        sequence.Add(new AnimationStep(this.figure, nameAnimation, length, moveAnimation));
    }

    /// <summary>
    /// Добавление шага к последовательности анимации
    /// </summary>
    /// <param name="nameAnimation">Имя анимации фигуры</param>
    /// <param name="length">Продолжительность анимации</param>
    /// <param name="moveAnimation">Продолжительность движения фигуры</param>
    /// <param name="rotateAnimation">Продолжительность вращения фигуры</param>
    public void AddSequence(string nameAnimation, float length, float moveAnimation, float rotateAnimation)
    {
        sequence.Add(new AnimationStep(this.figure, nameAnimation, length, moveAnimation, rotateAnimation));
    }

    /// <summary>
    /// Добавление шага к последовательности анимации
    /// </summary>
    /// <param name="nameAnimation">Имя анимации фигуры</param>
    /// <param name="length">Продолжительность анимации</param>
    /// <param name="act">Действие перед началом анимации</param>
    public void AddSequence(string nameAnimation, float length, Action act)
    {
        sequence.Add(new AnimationStep(this.figure, nameAnimation, length, act));
    }
  
    /// <summary>
    /// Обработка последовательности анимации
    /// </summary>
    public void Update()
    { 
        if (sequence.Count > 0)
        {
          
            if (!sequence[0].start) // если шаг анимации не начат
            {
                if (sequence[0].length > 0) // если продолжительность анимации больше 0 - начинаем анимацию
                {
                    sequence[0].StartAnimation(); 
                }
                else // если продолжительность анимации меньше 0 - удаляем из списка
                { 
                    sequence.RemoveAt(0);
                }
            }
            else
            {
                
                sequence[0].Update();
                
                if (sequence[0].End()) // если анимация закончилась
                {
                    if (sequence[0].act != null) // если действие не null - вызываем его
                    {
                        sequence[0].act();
                    }
                    sequence.RemoveAt(0); // удаляем из списка анимаций
                }
            }
        }
    }

    /// <summary>
    /// Получить количество анимаций в последовательности
    /// </summary>
    /// <returns> Количество анимаций в последовательности</returns>
    public int GetCount()
    {
        return sequence.Count;
    }

}

/// <summary>
/// Шаг анимации
/// </summary>
public class AnimationStep
{
    public const float speedRotation = 3;// Скорость поворота

    private Figure figure; // Объект

    private string nameAnimation; // Имя анимации	

    public float length; // длина анимации

    public float moveAnimation; // длина анимации

    public float rotateAnimation; // длина анимации

    public bool start; // Стартовала ли анимацтя

    public bool death; // Смерть

    public Action act; // Событие в конце анимации 

    private float rangeDeath; // Дистанция смерти
    private float maxLenght; // Максимальная длина 
    private Renderer render;
    /// <summary>
    /// Анимация на сцене
    /// </summary>
    /// <param name="figure"> Объект</param>
    /// <param name="nameAnimation">Имя анимации</param>
    /// <param name="length">Продолжительность анимации</param>
    /// <param name="moveAnimation">Продолжительность движения</param>
    public AnimationStep(Figure figure, string nameAnimation, float length, float moveAnimation)
    {
        this.figure = figure;
        this.nameAnimation = nameAnimation; 
        this.length = length;
        this.moveAnimation = moveAnimation;
        rotateAnimation = 0;
        start = false;
    }

    /// <summary>
    /// Анимация на сцене
    /// </summary>
    /// <param name="figure"> Объект</param>
    /// <param name="nameAnimation">Имя анимации</param>
    /// <param name="length"> Продолжительность анимации</param>
    /// <param name="moveAnimation"> Продолжительность движения</param>
    /// <param name="rotateAnimation"> Продолжительность поворота</param>
    public AnimationStep(Figure figure, string nameAnimation, float length, float moveAnimation, float rotateAnimation)
    {
        this.figure = figure;
        this.nameAnimation = nameAnimation;
        this.length = length;
        this.moveAnimation = moveAnimation;
        this.rotateAnimation = rotateAnimation;
        start = false;
    }

    /// <summary>
    /// Анимация на сцене
    /// </summary>
    /// <param name="figure"> Объект</param>
    /// <param name="nameAnimation"> Имя анимации</param>
    /// <param name="length"> Продолжительность анимации</param>
    /// <param name="act"> Событие на окончание анимацтии</param>
    public AnimationStep(Figure figure, string nameAnimation, float length, Action act)
    {
        this.figure = figure;
        this.nameAnimation = nameAnimation;
        this.length = length;
        rotateAnimation = 0;
        start = false;
        if (act.Method.Name == "DeleteFigure" && figure.Type != TypeFigur.Queen)
        {
            death = true;
        }
        this.act = act;
    }

    /// <summary>
    /// Начало выполнения анимации 
    /// </summary>
    public void StartAnimation()
	{
		Data.StartAnimationFigure(this.figure, this.nameAnimation);
        if (death)
        {
            rangeDeath = 3;
            maxLenght = length;
            render = null;

            if (figure.Obj.renderer == null)
            {
                render = figure.Obj.transform.FindChild("Obj").gameObject.renderer;
            }
            else
            {
                render = figure.Obj.renderer;
            }

            if (render != null)
            {
                render.material.shader = Shader.Find("BelleRa/Dissolve/Bumped");
            
                render.material.SetFloat("_Range", rangeDeath);
                render.material.SetTexture("_Mask", render.material.GetTexture("_MainTex"));
                render.material.SetTexture("_LineTexture", (Texture2D)Resources.Load("Texture/FigureRed"));
              
            }
        }
        start = true;
	}

    /// <summary>
    /// Обработка анимации
    /// </summary>
    public void Update()
    {
        if (death)
        {
            rangeDeath -= (3 / maxLenght) * Time.deltaTime;
            if (render != null)
            {
               render.material.SetFloat("_Range", rangeDeath);
            }
        }
        if (moveAnimation > 0) // Движение фигуры
        {
            figure.Obj.transform.position += (figure.Obj.transform.forward * Time.deltaTime * GetSpeedMoveFigure(figure.Type));
            if (figure.Obj.animation != null)
            {
                if (!figure.Obj.animation.IsPlaying(nameAnimation))
                {
                    Data.StartAnimationFigure(figure, nameAnimation);
                }
            }
            moveAnimation -= Time.deltaTime;
        }

        if (rotateAnimation != 0) // Поворот к врагу
        {
            figure.Obj.transform.Rotate(new Vector3(0, rotateAnimation > 0 ? Time.deltaTime * 45 * speedRotation :
                 -Time.deltaTime * 45 * speedRotation, 0));
        }

        length -= Time.deltaTime;
    }

    /// <summary>
    /// Конец анимации
    /// </summary>
    /// <returns> True, если конец анимации</returns>
    public bool End()
    { 
        return length <= 0;
    }

    /// <summary>
    /// Скорость движения фигуры в зависимости от типа фигуры
    /// </summary>
    /// <param name="type"> Тип фигуры </param>
    /// <returns></returns>
    public static float GetSpeedMoveFigure(TypeFigur type)
    {
        switch (type)
        {
            case TypeFigur.Rook:
                return 2;
            case TypeFigur.Knight:
                return 1.5f;
            case TypeFigur.Bishop:
                return 1.5f;
            case TypeFigur.Queen:
                return 2;
            case TypeFigur.King:
                return 0.7f;
            case TypeFigur.Pawn:
                return 1.5f;
            default:
                return 2;

        }
        
    }
}
